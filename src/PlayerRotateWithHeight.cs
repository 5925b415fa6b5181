/*
 * Tilts this object about its local x axis by minus the Player's height times rotateAngle while
 * the Player is more than 0.3 above PlayerControl.Height; for a height of 5 and rotateAngle 2 that
 * is -10 degrees. Otherwise it tweens x back to zero, and it starts a new tween every frame.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerRotateWithHeight : MonoBehaviour
{
    public float rotateAngle;
    private GameObject player;
    private PlayerControl playerControl;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        playerControl = GetComponentInParent<PlayerControl>();
    }

    void Update()
    {
        if (player.transform.position.y > playerControl.Height + 0.3f)
        {
            gameObject.transform.DOLocalRotate(new Vector3(-(player.transform.position.y * rotateAngle), 0, 0), 0.5f);
        }

        if(player.transform.position.y <= playerControl.Height + 0.3f)
        {
            gameObject.transform.DOLocalRotate(new Vector3(0, transform.localEulerAngles.y, transform.localEulerAngles.z), 0.8f);
        }
    }
}
