/*
 * Recycles an obstacle once it falls behind the player, and resolves overlaps with nearby objects.
 * A coroutine started on enable polls every 0.2 seconds and hands the obstacle to the ObstaclePool
 * singleton once it is more than 10 units behind in the player's local space. The collision
 * handlers nudge the player aside and push overlapping pickups or obstacles away.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ObstacleManager : MonoBehaviour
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

    IEnumerator SlowUpdate()
    {
        // The delay lets Start assign player and objectPool before the loop reads them, because
        // OnEnable runs first.
        yield return new WaitForSeconds(.2f);

        while (gameObject.activeInHierarchy)
        {
            relativePos = player.transform.InverseTransformPoint(this.transform.position);

            // The threshold is tighter than a mountain's -20, so obstacles are recycled sooner.
            if (relativePos.z < -10)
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
            // Only a player on layer 11 is nudged, by 1 unit over 0.3 seconds, away from this
            // obstacle's side.
            if (this.gameObject.transform.position.x > collision.transform.position.x)
            {
                collision.transform.DOMoveX(collision.transform.position.x - 1f, .3f);

            }
            else
            {
                collision.transform.DOMoveX(collision.transform.position.x + 1f, .3f);
            }
        }
    }


    private void OnCollisionStay(Collision collision)
    {
        // Objects on layers 2 and 13 are left where they are, even when their tag matches.
        if ((collision.gameObject.layer != 2) && (collision.gameObject.layer != 13))
        {
            if (collision.gameObject.CompareTag("Ruby") || collision.gameObject.CompareTag("Fuel") || collision.gameObject.CompareTag("Obstacle"))
            {
                // An object to the left is pushed further left, and one to the right is pushed
                // further right. Both also move 10 units forward in z. For example, a ruby at x -2
                // touching an obstacle at x 0 jumps to x -12.
                if (transform.position.x > collision.transform.position.x)
                {
                    collision.transform.DOMoveX(collision.transform.position.x - 10f, 0f);
                    collision.transform.DOMoveZ(collision.transform.position.z + 10f, 0f);
                }
                else
                {
                    collision.transform.DOMoveX(collision.transform.position.x + 10f, 0f);
                    collision.transform.DOMoveZ(collision.transform.position.z + 10f, 0f);
                }
            }
        }
    }
}
