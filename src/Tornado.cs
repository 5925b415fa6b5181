/*
 * Pooled tornado hazard. Once enabled, it sweeps back and forth on x toward the player's x. It
 * returns itself to ObstaclePool when it falls more than 10 units behind the player, when the game
 * finishes, or when it enters a Destination trigger. Touching the player while the player is on
 * layer 11 outside test mode kills the player: the model spins and rises for two seconds before
 * StopGame is called. Start caches the tagged scene objects that the coroutine and the trigger
 * rely on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Tornado : MonoBehaviour
{
    private GameObject player;
    private GameObject playerModel;

    private GameManager gameManager;
    private PlayerControl playerControl;
    private GameObject objectPool;

    public float speed;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        objectPool = GameObject.FindWithTag("ObjectPool");
        playerModel = GameObject.FindWithTag("PlayerModel");
        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
        playerControl = player.GetComponent<PlayerControl>();
    }

    void OnEnable()
    {
        StartCoroutine(SlowUpdate());
    }

    Vector3 relativePos;
    IEnumerator SlowUpdate()
    {
        // On first activation OnEnable runs before Start. This wait gives Start time to fill
        // player and gameManager before they are used.
        yield return new WaitForSeconds(0.2f);
        // The x target is fixed at the player's x at this moment, and speed is the duration of one
        // leg. The yoyo loop repeats until the tween is killed.
        transform.DOMoveX(player.transform.position.x, speed).SetLoops(-1, LoopType.Yoyo);

        while (!gameManager.isDead)
        {
            // Converts the tornado's position into the player's local space, so a z below -10
            // means more than 10 units behind the player.
            relativePos = player.transform.InverseTransformPoint(transform.position);

            if (relativePos.z < -10f)
            {
                PushToPool();
            }
            if (gameManager.finishGame)
            {
                PushToPool();
            }

            yield return new WaitForSeconds(0.02f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (player.layer == 11 && !gameManager.testMode)
            {
                if (playerModel != null)
                {
                    gameManager.Dead();
                    playerControl.currentSpeed = 0;
                    Sequence sequence =
                    DOTween.Sequence()
                    .Append(playerModel.transform.DOLocalRotate(new Vector3(0f, -999f, 0f), 2f, RotateMode.FastBeyond360))
                    .Join(playerModel.transform.DOMoveY(100f, 2f))
                    .OnComplete(delegate
                    {
                        transform.DOKill();
                        gameManager.StopGame();
                    });
                    sequence.Play();
                }
            }
        }
        if (other.CompareTag("Destination"))
        {
            PushToPool();
        }
    }

    void PushToPool()
    {
        // Kills the endless yoyo tween first, so a pooled tornado stops moving.
        transform.DOKill();
        Singleton<ObstaclePool>.Instance.PushToPool(gameObject.name, gameObject, objectPool.transform);
    }
}
