using UnityEngine;

/// <summary>
/// On the finish map: the plane reaching it lands at landingPoint, which starts the results.
/// </summary>
public class LandingTrigger : MonoBehaviour
{
    // Where the plane settles; a child of the finish map set by the scene.
    public Transform landingPoint;

    private LevelManager levelManager;
    private bool landed;

    void OnEnable()
    {
        landed = false;
    }

    void Start()
    {
        levelManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>().levelManager;
    }

    void OnTriggerEnter(Collider other)
    {
        // landed keeps a second contact from starting the landing again.
        if (other.CompareTag("Player") && !landed)
        {
            landed = true;
            levelManager.landingPos = landingPoint.position;
            levelManager.PlayerLanding();
        }
    }
}
