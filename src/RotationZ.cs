/*
 * Rolls and yaws this object with the arrow keys while the player is active and control is on.
 * Right aims at yaw 55 and roll -rotationAngle, and left at the mirror, each tweened in world
 * space over rotationTime.
 */
using UnityEngine;
using DG.Tweening;

//This script is used by special character
public class RotationZ : MonoBehaviour
{
    public float rotationAngle;
    public float rotationTime;

    private PlayerControl playerControl;
    private GameObject player;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerControl = player.GetComponent<PlayerControl>();
    }

    private void FixedUpdate()
    {
        // A held key starts a new tween on every physics step.
        if(player.activeInHierarchy && playerControl.activeControl)
        {
            //right roll
            if (Input.GetKey(KeyCode.RightArrow)) 
            {
                transform.DORotate(new Vector3(0f, 55f, -rotationAngle), rotationTime);
            }

            //left roll
            if(Input.GetKey(KeyCode.LeftArrow))
            {
                transform.DORotate(new Vector3(0f, -55f, rotationAngle), rotationTime);
            }
        }
    }
}
