/*
 * Sets obstacleSwitch on whichever instance the player enters first. objNumber is static, so one
 * counter is shared by every instance, and each Awake resets it to 1.
 */
using UnityEngine;

public class RockAndSeagullSwitch : MonoBehaviour
{
    public bool obstacleSwitch;

    static int objNumber;

    void Awake()
    {
        objNumber = 1;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (objNumber == 1)
            {
                obstacleSwitch = true;
                objNumber++;
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (objNumber == 10)
            {
                obstacleSwitch = false;
            }
        }
    }
}
