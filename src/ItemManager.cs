using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pooled "Ruby", "Repair" and "TreasureChest" pickups, told apart by their pooled name. Like the
/// fuel pickup, each is caught once on the player's trigger and goes back to the pool when caught
/// or once 10 units behind the player.
/// </summary>
public class ItemManager : MonoBehaviour
{
    GameObject player;
    GameObject objectPool;
    GameManager gameManager;
    AudioManager audioManager;
    BonusManager bonusManager;
    PlayerHealth playerHealth;

    Vector3 relativePos;
    bool catched;

    private void OnEnable()
    {
        catched = false;
        StartCoroutine(SlowUpdate());
    }

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        objectPool = GameObject.FindWithTag("ObjectPool");
        GameObject manager = GameObject.FindWithTag("GameManager");
        gameManager = manager.GetComponent<GameManager>();
        audioManager = manager.GetComponent<AudioManager>();
        bonusManager = manager.GetComponent<BonusManager>();
        playerHealth = player.GetComponent<PlayerHealth>();
    }

    IEnumerator SlowUpdate()
    {
        // The first wait lets Start find the player, since OnEnable runs before Start.
        yield return new WaitForSeconds(0.2f);

        while (gameObject.activeInHierarchy)
        {
            relativePos = player.transform.InverseTransformPoint(transform.position);
            if (relativePos.z < -10f)
            {
                PushToPool();
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && player.activeInHierarchy && !catched)
        {
            catched = true;

            switch (gameObject.name)
            {
                case "Ruby":
                    // The doubler booster makes each ruby count twice.
                    gameManager.rubyNum += gameManager.doublerBoostOn ? 2 : 1;
                    gameManager.RubyGettingUI();
                    break;

                case "Repair":
                    // The counterpart of the fuel rule: above 80 health, in state 1 or over a
                    // stored fuel item in state 2, the pickup becomes bonus item 1. Otherwise it
                    // repairs.
                    if (playerHealth.m_CurrentHealth > 80 && (bonusManager.enableState == 1
                        || (bonusManager.enableState == 2 && bonusManager.bonusItem[0].activeInHierarchy)))
                    {
                        bonusManager.enableState = 2;
                        bonusManager.buttonImage.DOFade(1, 0.5f);
                        bonusManager.bonusItem[0].SetActive(false);
                        bonusManager.bonusItem[1].SetActive(true);
                        bonusManager.whichOne = 1;
                        audioManager.m_EffectAudio.PlayOneShot(audioManager.m_InputBonusItemClip);
                    }
                    else
                    {
                        bonusManager.healthItemApply.ApplyRepair();
                    }
                    break;

                case "TreasureChest":
                    // Chests are kept for the lobby and saved at once.
                    gameManager.dataController.playerData.treasureAmount++;
                    gameManager.dataController.SaveGame();
                    break;
            }

            PushToPool();
        }
    }

    void PushToPool()
    {
        Singleton<ObjectPool>.Instance.PushToPool(gameObject.name, gameObject, objectPool.transform);
    }
}
