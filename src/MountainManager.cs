/*
 * Recycles a mountain once it is left behind the player, and pushes other objects off it. A
 * coroutine started on enable checks every 0.2 seconds where the mountain sits in the player's
 * local space, and hands it to the ObstaclePool singleton once it is far enough behind. The
 * collision handlers shove the player sideways and move pickups forward.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MountainManager : MonoBehaviour
{
    private GameObject player;
    private GameObject objectPool;
    private Vector3 relativePos;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        objectPool = GameObject.FindWithTag("ObjectPool");
    }

    private void OnEnable()
    {
        StartCoroutine(SlowUpdate());
    }

    public IEnumerator SlowUpdate()
    {
        // OnEnable runs before Start on first enable, so this wait ensures Start has already
        // assigned player and objectPool before they are read.
        yield return new WaitForSeconds(.2f);

        while (gameObject.activeInHierarchy)
        {
            relativePos = player.transform.InverseTransformPoint(this.transform.position);

            // With an unrotated, unscaled player at z 100, a mountain at z 75 gives -25 here, so
            // it is pooled. Tweens are killed first so they stop driving the pooled transform.
            if (relativePos.z < -20f)
            {
                this.transform.DOKill();
                Singleton<ObstaclePool>.Instance.PushToPool(gameObject.name, gameObject, objectPool.transform);
            }

            yield return new WaitForSeconds(.2f);
        }

        yield return null;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && collision.gameObject.layer == 11)
        {
            // The player tweens 3 units away from the mountain's side over one second. For
            // example, a mountain at x 5 and a player at x 2 sends the player to x -1.
            if (this.gameObject.transform.position.x > collision.transform.position.x)
            {
                collision.transform.DOMoveX(collision.transform.position.x - 3f, 1f).SetEase(Ease.OutQuint);
            }
            else
            {
                collision.transform.DOMoveX(collision.transform.position.x + 3f, 1f).SetEase(Ease.OutQuint);
            }
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.CompareTag("Ruby") || collision.gameObject.CompareTag("Fuel") || collision.gameObject.CompareTag("Destination"))
        {
            // A zero-duration tween moves the object 40 units along z at once. This repeats on
            // every physics step while contact lasts.
            collision.transform.DOMoveZ(collision.transform.position.z + 40f, 0f);
        }
    }
}
