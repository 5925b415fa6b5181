using System.Collections;
using UnityEngine;

/// <summary>
/// The dropped crate. It leaves with the plane's speed and falls ahead of it; a crate that reaches
/// a base counts one delivery, and every crate goes back to the pool after lifeTime.
/// </summary>
public class DropCrate : MonoBehaviour
{
    public float lifeTime;

    private const float gravity = 9.8f;

    private GameObject objectPool;
    private GameManager gameManager;
    private PlayerControl playerControl;
    private Vector3 velocity;

    void Awake()
    {
        // Found in Awake because OnEnable, which runs before Start, reads the plane's speed.
        objectPool = GameObject.FindWithTag("ObjectPool");
        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
        playerControl = GameObject.FindWithTag("Player").GetComponent<PlayerControl>();
    }

    void OnEnable()
    {
        velocity = new Vector3(0f, 0f, playerControl.currentSpeed);
        StartCoroutine(LifeTimer());
    }

    void Update()
    {
        velocity.y -= gravity * Time.deltaTime;
        transform.position += velocity * Time.deltaTime;
    }

    IEnumerator LifeTimer()
    {
        yield return new WaitForSeconds(lifeTime);
        PushToPool();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Destination"))
        {
            gameManager.deliverySuccess++;
            PushToPool();
        }
    }

    void PushToPool()
    {
        // Deactivating also stops the life timer.
        Singleton<ObjectPool>.Instance.PushToPool("Crate", gameObject, objectPool.transform);
    }
}
