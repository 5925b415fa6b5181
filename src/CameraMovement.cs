using UnityEngine;

//this script move lobby camera
public class CameraMovement : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        // Circles the world origin at 75 degrees per second, one full turn in about 4.8 seconds.
        transform.RotateAround(Vector3.zero, Vector3.up, 75 * Time.deltaTime);
    }
}
