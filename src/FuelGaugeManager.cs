/*
 * Drains the fuel slider at a fixed interval and reacts to its level. Timer subtracts
 * m_ReduceValue every m_ReduceForTime seconds. SlowUpdate polls the slider five times a second to
 * start or clear the low-fuel warning and calls gameManager.Dead when the slider is empty. Both
 * loops end once gameManager.isDead is set. Other scripts change the drain by writing
 * m_ReduceValue or the slider value directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class FuelGaugeManager : MonoBehaviour
{
    [Header("Object")]
    public AudioManager audioManager;
    public GameManager gameManager;

    [Header("UI")]
    public GameObject fuelUI;
    public Slider fuelSlider;
    public Image backgroundImage;

    public float m_ReduceForTime;
    public float m_ReduceMinValue;
    public float m_ReduceValue;

    Color startColor;
    Color warningColor;
    WaitForSeconds m_timeForReduce;

    bool warn;
    bool testMode;

    private void OnEnable()
    {
        // OnEnable runs before Start, so both coroutines wait 0.2 seconds first; by then Start has
        // built m_timeForReduce and filled the slider.
        StartCoroutine(Timer());
        StartCoroutine(SlowUpdate());
    }

    private void Start()
    {
        //Initiate slider's value
        m_timeForReduce = new WaitForSeconds(m_ReduceForTime);
        startColor = backgroundImage.color;
        warningColor = new Color(1, 0, 0, 180 / 255f);
        // Upgrades add to a base of 100, so an upgradeFuelTank of 20 and a characterFuelTank of 10
        // give a full tank of 130.
        fuelSlider.maxValue = 100 + gameManager.dataController.playerData.upgradeFuelTank + gameManager.dataController.playerData.characterFuelTank;
        m_ReduceMinValue = m_ReduceValue;
        fuelSlider.value = fuelSlider.maxValue;

        testMode = gameManager.testMode;
    }

    public IEnumerator SlowUpdate()
    {
        yield return new WaitForSeconds(0.2f);

        while (!gameManager.isDead)
        {
            // The 30 is an absolute amount, not a share of the tank: with a tank of 130 the
            // warning starts at about 23 percent.
            if(fuelSlider.value <= 30 && !warn)
            {
                warn = true;
                backgroundImage.DOColor(warningColor, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);
                fuelUI.transform.DOScale(1.3f, 0.8f).SetEase(Ease.InOutElastic).OnComplete(TakeFuelUIEffect);

                audioManager.m_WarningAudio.clip = audioManager.m_PlayerWarningClip;
                audioManager.m_WarningAudio.Play();
            }

            else if(fuelSlider.value > 30 && warn)
            {
                warn = false;
                // DOKill ends the endless yoyo colour loop so that the restored start colour stays
                // in place.
                backgroundImage.DOKill();
                backgroundImage.color = startColor;
            }

            if (fuelSlider.value <= 0)
            {
                gameManager.Dead();
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    public void TakeFuelUIEffect()
    {
        fuelUI.transform.DOScale(1f, 0.8f).SetEase(Ease.InOutElastic);
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(0.2f);
        while (!gameManager.isDead)
        {
            if (!gameManager.finishGame && !testMode)
            {
                fuelSlider.value -= m_ReduceValue;
            }

            yield return m_timeForReduce;
        }
    }
}
