/*
 * Runs a player speed boost with a cooldown. BoastSpeedUp raises speed and fuel drain, plays the
 * boost particles and lifts the model. BoastSpeedDown sends them back to their base values, blocks
 * new boosts, and starts BoastTimer, which waits boastInterval and then sets boastEnable again.
 * The ready slider and its color show the cooldown: the slider empties on a boost and refills over
 * the interval. Charges in chargingBoostValue shorten the interval to one second for a few boosts,
 * while BoastInit and BoastInit2 reset the state, tweens, transform and engine pitch.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BoastManager : MonoBehaviour
{
    public float boastValue;
    public float boastFuelCost;
    public float boastInterval;
    public bool boastEnable;
    public bool isBoasting;
    public float boostHeight;
    public float playerHeight;
    /// <summary>
    /// Scale used while lifted; playerScaleInit is the resting scale that LiftDown and BoastInit2
    /// return to.
    /// </summary>
    private Vector3 playerLiftScale = new Vector3(7, 7, 7);
    private Vector3 playerScaleInit = new Vector3(4, 4, 4);
    private Quaternion modelRotInit = Quaternion.identity;
    private Vector3 liftUpRot = new Vector3(-50, 0, 0);
    private Vector3 liftDownRot = new Vector3(20, 0, 0);

    public Color preparingColor = new Color(1, 0, 0, 0.8f);
    public Color readyColor = new Color(0.05f, 1, 0, 1);

    public GameManager gameManager;
    public FuelGaugeManager fuelGaugeManager;
    public AudioManager audioManager;

    private GameObject player;
    private GameObject playerModel;
    private ParticleSystem[] playerParticle;
    private PlayerControl playerControl;

    [Header("UI")]
    public GameObject info;
    public GameObject SliderUI;
    public GameObject chargingBoost;
    public Text infoText;
    public Slider readySlider;
    public Image sliderImage;
    public Image chargingBoostImage;

    /// <summary>
    /// Cached wait for BoastTimer. A WaitForSeconds keeps the duration it was built with, so this
    /// must be rebuilt whenever boastInterval changes.
    /// </summary>
    private WaitForSeconds WaitForBoast;
    private float upgradeBooster;
    private Color textColor = new Color(0.25f, 0.55f, 0.15f);
    private Color textChangingColor = new Color(0.52f, 0.15f, 0.55f);

    /// <summary>
    /// Inspector interval saved in Start, so it can be restored after a charged boost has set the
    /// interval to 1.
    /// </summary>
    private float defaultBoastInterval;
    public int chargingBoostValue;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        playerModel = GameObject.FindWithTag("PlayerModel");
        playerParticle = player.GetComponentsInChildren<ParticleSystem>();
        playerControl = player.GetComponent<PlayerControl>();

        // Boost bonus added to every boost, read once here. For example, upgradeBoost 100 and
        // characterBoost 2 give 100 / 50 + 2 = 4.
        upgradeBooster = (gameManager.dataController.playerData.upgradeBoost / 50) + gameManager.dataController.playerData.characterBoost;

        WaitForBoast = new WaitForSeconds(boastInterval);

        sliderImage.color = readyColor;
        readySlider.value = 1;

        defaultBoastInterval = boastInterval;
    }

    /// <summary>
    /// Returns the boost to its ready state: full green slider, hidden info text and no fuel
    /// surcharge.
    /// </summary>
    public void BoastInit()
    {
        boastEnable = true;
        isBoasting = false;
        readySlider.value = 1;
        sliderImage.color = readyColor;
        infoText.DOKill();
        infoText.color = textColor;
        infoText.DOFade(0, 0);
        if (info.activeInHierarchy) info.SetActive(false);

        // Cancels a pending BoastTimer, so it cannot later hide the info or change boastEnable
        // after this reset.
        StopAllCoroutines();

        // The first ParticleSystem under the player is treated as the boost effect, so the child
        // order matters.
        playerParticle[0].Stop();

        fuelGaugeManager.m_ReduceValue = fuelGaugeManager.m_ReduceMinValue;
    }

    /// <summary>
    /// Zero-duration tween sets the engine pitch to 1 at once, alongside the instant speed, scale,
    /// rotation and height reset.
    /// </summary>
    public void BoastInit2()
    {
        playerControl.currentSpeed = playerControl.playerMaxSpeed;
        player.transform.localScale = playerScaleInit;
        playerModel.transform.localRotation = modelRotInit;
        player.transform.position = new Vector3(player.transform.position.x, 4, player.transform.position.z);

        DOTween.To(() => audioManager.m_EngineSoundPitch, x => audioManager.m_EngineSoundPitch = x, 1, 0);
    }

    public void BoastSpeedUp()
    {
        if (boastEnable && gameManager.tutorialOn && gameManager.tutorialTriggerNum == 5)
        {
            GameObject.FindWithTag("Tutorial").GetComponent<TutorialScript>().NextButton(4);
        }

        // Once the charges are used up, the one-second interval from a charged boost is returned
        // to the saved default.
        if (chargingBoostValue == 0 && boastInterval != defaultBoastInterval)
        {
            boastInterval = defaultBoastInterval;
            WaitForBoast = new WaitForSeconds(boastInterval);
        }
        
        // Trace from 3: the first boost shows sprite _2 and sets the interval to 1, the next shows
        // _1, the next hides the icon, and the one after that restores the default. A charge is
        // used on each call, whether or not the boost below starts.
        if (chargingBoostValue > 0)
        {
            switch (chargingBoostValue)
            {
                case 3:
                    chargingBoostImage.sprite = Resources.Load<Sprite>("UI/Power Booster_2");
                    boastInterval = 1;
                    WaitForBoast = new WaitForSeconds(boastInterval);
                    break;

                case 2:
                    chargingBoostImage.sprite = Resources.Load<Sprite>("UI/Power Booster_1");
                    break;

                case 1:
                    chargingBoost.SetActive(false);
                    break;
            }

            chargingBoostValue = chargingBoostValue - 1;
        }

        if (boastEnable && !gameManager.finishGame)
        {
            isBoasting = true;

            readySlider.DOKill();
            readySlider.DOValue(0, 0.5f);
            sliderImage.DOKill();
            sliderImage.DOColor(preparingColor, 0.5f);

            // Target is read now. For example, speed 20 + boastValue 10 + bonus 4 gives 34 over 2
            // s, and InOutBack overshoots a little at both ends.
            DOTween.To(() => playerControl.currentSpeed, x => playerControl.currentSpeed = x, playerControl.currentSpeed + boastValue + upgradeBooster, 2).SetEase(Ease.InOutBack);
            DOTween.To(() => fuelGaugeManager.m_ReduceValue, x => fuelGaugeManager.m_ReduceValue = x, fuelGaugeManager.m_ReduceValue + boastFuelCost, 1);

            playerParticle[0].Play();
            LiftUp();
        }
    }

    /// <summary>
    /// Clearing boastEnable makes this run once per boost and blocks BoastSpeedUp until BoastTimer
    /// sets it again.
    /// </summary>
    public void BoastSpeedDown()
    {
        if (boastEnable && !gameManager.finishGame)
        {
            boastEnable = false;

            // Slider still draining: it is forced empty in 0.5 s, then refills from 0.7 s for
            // boastInterval - 0.5 s. With an interval of 3, the refill runs from 0.7 s to 3.2 s.
            if (readySlider.value != 0)
            {
                Sequence mySequence = DOTween.Sequence()
                .OnStart(() =>
                {
                    readySlider.DOKill();
                    sliderImage.DOKill();
                    readySlider.DOValue(0, 0.5f);
                    sliderImage.DOColor(preparingColor, 0.5f);
                })
                .Insert(0.7f, readySlider.DOValue(1, boastInterval - 0.5f))
                .Insert(0.7f, sliderImage.DOColor(readyColor, boastInterval - 0.5f));
                mySequence.Play();
            }
            else if (readySlider.value == 0)
            {
                readySlider.DOValue(1, boastInterval);
                sliderImage.DOColor(readyColor, boastInterval);
            }


            if (!info.activeInHierarchy) info.SetActive(true);
            infoText.DOFade(1, 0.5f).SetEase(Ease.OutQuart);
            // Infinite yoyo color loop; only the DOKill in BoastTimer or BoastInit stops it.
            infoText.DOColor(textChangingColor, 2.5f).SetLoops(-1, LoopType.Yoyo);
            StartCoroutine(BoastTimer());

            // Speed returns to playerMaxSpeed and fuel drain returns to its minimum, undoing the
            // BoastSpeedUp tweens.
            DOTween.To(() => playerControl.currentSpeed, x => playerControl.currentSpeed = x, playerControl.playerMaxSpeed, 2).SetEase(Ease.InOutQuad);
            DOTween.To(() => fuelGaugeManager.m_ReduceValue, x => fuelGaugeManager.m_ReduceValue = x, fuelGaugeManager.m_ReduceMinValue, 1);

            playerParticle[0].Stop();
            LiftDown();
        }
    }

    /// <summary>
    /// Rotations total 2.5 s. Each Insert at 0 uses that full duration, so the rise, growth and
    /// +0.2 pitch span the whole tilt.
    /// </summary>
    public void LiftUp()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(playerModel.transform.DOLocalRotate(liftUpRot, 1.5f));
        seq.Append(playerModel.transform.DOLocalRotate(new Vector3(0, 0, 0), 1f));
        seq.Insert(0, player.transform.DOMoveY(boostHeight, seq.Duration()));
        seq.Insert(0, player.transform.DOScale(playerLiftScale, seq.Duration()));
        seq.Insert(0, audioManager.m_PlayerAudio.DOPitch(audioManager.m_EngineSoundPitch + 0.2f, seq.Duration()));

        seq.Play();
    }

    /// <summary>
    /// Mirror of LiftUp. isBoasting stays true until the full 2.5 s sequence ends.
    /// </summary>
    public void LiftDown()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(playerModel.transform.DOLocalRotate(liftDownRot, 1.5f));
        seq.Append(playerModel.transform.DOLocalRotate(new Vector3(0, 0, 0), 1f));
        seq.Insert(0, player.transform.DOMoveY(playerHeight, seq.Duration()));
        seq.Insert(0, player.transform.DOScale(playerScaleInit, seq.Duration()));
        seq.Insert(0, audioManager.m_PlayerAudio.DOPitch(audioManager.m_EngineSoundPitch, seq.Duration()));
        seq.OnComplete(() =>
        {
            isBoasting = false;
        });
        seq.Play();
    }

    /// <summary>
    /// DOComplete jumps the slider tweens to their end, so the slider reads full and green when the
    /// boost is allowed again.
    /// </summary>
    IEnumerator BoastTimer()
    {
        yield return WaitForBoast;
        readySlider.DOComplete();
        sliderImage.DOComplete();

        infoText.DOKill();
        infoText.DOFade(0, 0.5f).SetEase(Ease.OutQuart);
        // Color is reset after the kill so the next boost's loop starts from the base green.
        infoText.color = textColor;
        if (info.activeInHierarchy) info.SetActive(false);

        // The assignment is what re-enables boosting; the yielded value just ends the coroutine.
        yield return boastEnable = true;
    }
}
