/*
 * Splits the pickup's life across coroutines that share the enable, catched and timer fields.
 * OnEnable resets these fields and builds fresh coroutine instances for each reuse from the pool.
 * SlowUpdate handles the uncaught phase. OnTriggerEnter marks the catch, starts Timer and
 * LessSlowUpdate, and either refuels through ApplyFuel or stores the pickup in BonusManager.
 * LessSlowUpdate ends the caught phase by clearing enable, which stops all three loops.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Pooled fuel pickup. It spins while waiting and is pooled once 10 units behind the plane. When
/// caught it refills the gauge or becomes the stored bonus, then flies to the plane and returns to
/// the pool.
/// </summary>
public class FuelManager : MonoBehaviour
{
    GameObject fuelUI;
    Slider fuelSlider;
    GameObject manager;
    AudioManager audioManager;
    BonusManager bonusManager;
    GameObject player;
    GameObject objectPool;

    Vector3 relativePos;
    ParticleSystem[] playerParticle;
    Vector3 itemPosition;
    /// <summary>
    /// With FastBeyond360 and incremental loops, each loop turns the pickup a further -999 degrees
    /// on y over rotatingSpeed seconds.
    /// </summary>
    Vector3 rotPoint = new Vector3(0, -999, 0);
    Vector3 _1stPos = new Vector3(0f, 6f, 0f);
    Vector3 _2ndPos = new Vector3(0f, 3f, 0f);

    public float fuelAddValue;
    public float rotatingSpeed;
    public float positionY;
    float startingSpeed;

    bool enable;

    bool catched;
    float timer = 0;
    IEnumerator slowUpdate;
    IEnumerator lessSlowUpdate;

    private void OnEnable()
    {
        catched = false;
        enable = true;
        timer = 0;
        // An IEnumerator can run through only once, so every activation needs new ones;
        // lessSlowUpdate is held here and started only on a catch.
        slowUpdate = SlowUpdate();
        lessSlowUpdate = LessSlowUpdate();
        StartCoroutine(slowUpdate);
    }

    public void Start()
    {
        player = GameObject.FindWithTag("Player");
        fuelUI = GameObject.FindWithTag("FuelUI");
        objectPool = GameObject.FindWithTag("ObjectPool");
        manager = GameObject.FindWithTag("GameManager");
        audioManager = manager.GetComponent<AudioManager>();
        bonusManager = manager.GetComponent<BonusManager>();
        fuelSlider = fuelUI.GetComponent<Slider>();
        playerParticle = player.GetComponentsInChildren<ParticleSystem>();

        startingSpeed = rotatingSpeed;
        transform = GetComponent<Transform>();
    }

    /// <summary>
    /// Hides Component.transform with a reference cached in Start. The field is null until Start
    /// runs, and the 0.2 second wait in SlowUpdate covers the first activation.
    /// </summary>
    new Transform transform;
    public IEnumerator LessSlowUpdate()
    {
        while (enable && gameObject.activeInHierarchy)
        {
            if (catched)
            {
                if (Time.timeScale >= 1)
                {
                    // Timer adds 1 at once on catch and then once a second. So the pickup hovers 6
                    // units over the plane for about a second, then 3 units for the next, then is
                    // pooled.
                    if (timer < 1.5f)
                    {
                        // Lerping by Time.deltaTime * 10 closes that share of the remaining gap
                        // each step. At 60 frames a second that is about a sixth of the distance,
                        // so the pickup eases in while following the moving plane.
                        transform.position = Vector3.Lerp(transform.position, player.transform.position + _1stPos, Time.deltaTime * 10);
                    }

                    else if (timer >= 1.5f && timer < 2.2f)
                    {
                        transform.position = Vector3.Lerp(transform.position, player.transform.position + _2ndPos, Time.deltaTime * 10);
                    }

                    else if (timer >= 2.2f)
                    {
                        // Restores the spawn spin length and sets the height back to positionY, so
                        // the next spawn from the pool starts as a fresh pickup.
                        rotatingSpeed = startingSpeed;
                        enable = false;
                        transform.DOKill();

                        itemPosition.x = transform.position.x;
                        itemPosition.y = positionY;
                        itemPosition.z = transform.position.z;
                        transform.position = itemPosition;

                        gameObject.SetActive(false);
                        Singleton<ObjectPool>.Instance.PushToPool(gameObject.name, gameObject, objectPool.transform);
                    }

                }

            }

            yield return new WaitForSeconds(0.005f);
        }
    }

    public IEnumerator SlowUpdate()
    {
        yield return new WaitForSeconds(0.2f);

        if (gameObject.activeInHierarchy)
        {
            transform.DORotate(rotPoint, rotatingSpeed, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);

            while (enable && gameObject.activeInHierarchy)
            {
                relativePos = player.transform.InverseTransformPoint(transform.position);
                // Negative local z is behind the plane. An uncaught pickup more than 10 units
                // behind goes back to the pool.
                if (relativePos.z < -10f)
                {
                    enable = false;
                    transform.DOKill();
                    Singleton<ObjectPool>.Instance.PushToPool(gameObject.name, gameObject, objectPool.transform);
                }

                yield return new WaitForSeconds(0.2f);
            }
        }

        yield return null;
    }

    IEnumerator Timer()
    {
        while (enable && gameObject.activeInHierarchy)
        {
            if (catched && Time.timeScale >= 1)
            {
                timer += 1;
            }

            yield return new WaitForSeconds(1);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // The catched check stops a second contact from restarting Timer or granting fuel twice.
        if (other.CompareTag("Player") && player.activeInHierarchy && !catched)
        {
            catched = true;
            StartCoroutine(Timer());
            StartCoroutine(lessSlowUpdate);

            // Catch spin uses a 2 second loop; startingSpeed brings back the spawn value before
            // pooling.
            rotatingSpeed = 2;
            transform.DORotate(rotPoint, rotatingSpeed, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);

            // enableState 1: above 80 fuel the pickup becomes the stored bonus and the state moves
            // to 2. enableState 2: it swaps the shown bonus from bonusItem[1] to bonusItem[0] only
            // when the tank is above 80 and slot 1 is showing. enableState 3: it always refuels.
            // Any other state grants nothing, but the pickup still flies to the plane and is
            // pooled.
            if(bonusManager.enableState == 1)
            {
                if(fuelSlider.value > 80)
                {
                    bonusManager.enableState = 2;
                    bonusManager.buttonImage.DOFade(1, 0.5f);
                    bonusManager.bonusItem[0].SetActive(true);
                    bonusManager.bonusItem[1].SetActive(false);
                    bonusManager.whichOne = 0;
                    audioManager.m_EffectAudio.PlayOneShot(audioManager.m_InputBonusItemClip);
                }
                else
                {
                    ApplyFuel();
                }
            }

            else if(bonusManager.enableState == 2)
            {
                if(fuelSlider.value > 80 && bonusManager.bonusItem[1].activeInHierarchy)
                {
                    bonusManager.buttonImage.DOFade(1, 0.5f);
                    bonusManager.bonusItem[0].SetActive(true);
                    bonusManager.bonusItem[1].SetActive(false);
                    bonusManager.whichOne = 0;
                    audioManager.m_EffectAudio.PlayOneShot(audioManager.m_InputBonusItemClip);
                }
                else
                {
                    ApplyFuel();
                }
            } 

            else if(bonusManager.enableState == 3)
            {
                ApplyFuel();
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // For each physics step the pickup overlaps an obstacle, other than on layers 2 or 13, it
        // is pushed 3 units along x and z until clear.
        if (other.gameObject.CompareTag("Obstacle") && other.gameObject.layer != 2 && other.gameObject.layer != 13)
        {
            itemPosition.x = transform.position.x + 3;
            itemPosition.y = transform.position.y;
            itemPosition.z = transform.position.z + 3;
            transform.position = itemPosition;
        }
    }

    public void ApplyFuel()
    {
        // The scale-up and scale-down run back to back for 1.6 seconds; the slider tween and the
        // sound are inserted at time 0, alongside the scale-up.
        Sequence fuelSeq = DOTween.Sequence();

        // The target is fixed when the sequence is built: at 60 fuel with fuelAddValue 30 the
        // slider rises to 90, and from 90 it stops at a maximum of 100 because the slider clamps
        // its value.
        fuelSeq.Append(fuelUI.transform.DOScale(1.3f, 0.8f).SetEase(Ease.InOutElastic))
        .Insert(0, fuelSlider.DOValue(fuelSlider.value + fuelAddValue, 0.5f))
        .InsertCallback(0, () =>
        {
            audioManager.m_EffectAudio.PlayOneShot(audioManager.m_FuelGettingClip);
        })
        .Append(fuelUI.transform.DOScale(1f, 0.8f).SetEase(Ease.InOutElastic));

        //player item particle effect play.
        playerParticle[14].Play();

        fuelSeq.Play();
    }
}
