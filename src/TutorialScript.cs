/*
 * Moves the tutorial forward as its buttons report which step was finished. Each step hides its
 * indicator, and most call Recovery, which resumes all DOTween tweens, sets player speed to 40,
 * restores the minimum fuel drain and turns scoring back on. Some steps also enable control or
 * trigger a bonus or a crate drop, while steps 8 to 10 only chain info panels. Step 12 opens free
 * play with every ability on, and step 13 grants and saves 30 rubies, marks the tutorial complete
 * and swaps the dialog boxes.
 */
using UnityEngine;
using DG.Tweening;
using EasyMobile;

public class TutorialScript : MonoBehaviour
{
    [Header("UI")]
    public GameObject introPanel;
    public GameObject endingPanel;
    public GameObject dialogBox1;
    public GameObject dialogBox2;
    public AudioClip rewardSound;

    [Header("Indicator")]
    public GameObject moveIndicator;
    public GameObject boastIndicator;
    public GameObject extraIndicator;
    public GameObject destinationIndicator;
    public GameObject dropCrateIndicator;
    public GameObject progressIndicator;
    public GameObject bossGoalIndicator;
    public GameObject scoreIndicator;
    public GameObject healthIndicator;
    public GameObject crateIndicator;
    public GameObject fuelIndicator;
    public GameObject freePlay;

    private GameManager gameManager;

    private void Start()
    {
        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// number comes from the calling button; values outside 0 to 13 do nothing.
    /// </summary>
    public void NextButton(int number)
    {
        switch (number)
        {
            case 0:
                introPanel.SetActive(false);
                Recovery();
                break;

            case 1:
                healthIndicator.SetActive(false);
                Recovery();
                break;

            case 2:
                moveIndicator.SetActive(false);
                gameManager.playerControl.activeControl = true;
                Recovery();
                break;

            case 3:
                gameManager.playerControl.activeControl = true;
                extraIndicator.SetActive(false);

                // Step 3 sets the bonus manager to state 2 and item 1, then uses that item at
                // once.
                gameManager.bonusManager.enableState = 2;
                gameManager.bonusManager.whichOne = 1;
                gameManager.bonusManager.UsingBonusItem();
                Recovery();
                break;

            case 4:
                boastIndicator.SetActive(false);
                gameManager.playerControl.activeControl = true;
                Recovery();
                break;

            case 5:
                destinationIndicator.SetActive(false);
                Recovery();
                break;

            case 6:
                dropCrateIndicator.SetActive(false);
                // Step 6 drops a crate as if the drop button had been pressed.
                gameManager.crateManager.DropButton();
                Recovery();
                break;

            case 7:
                crateIndicator.SetActive(false);
                Recovery();
                break;

            // Steps 8, 9 and 10 only swap indicators and do not call Recovery; step 11 does.
            case 8:
                progressIndicator.SetActive(false);
                bossGoalIndicator.SetActive(true);
                break;

            case 9:
                bossGoalIndicator.SetActive(false);
                scoreIndicator.SetActive(true);
                break;

            case 10:
                scoreIndicator.SetActive(false);
                fuelIndicator.SetActive(true);
                break;

            case 11:
                fuelIndicator.SetActive(false);
                Recovery();
                break;

            case 12:
                freePlay.SetActive(false);
                Recovery();
                // Free play sets bonus state 1 and enables control, crate use and boast.
                gameManager.bonusManager.enableState = 1;
                gameManager.playerControl.activeControl = true;
                gameManager.crateManager.ableToUse = true;
                gameManager.boastManager.boastEnable = true;
                break;

            case 13:
                // The reward of 30 rubies is saved through GameManager at once.
                gameManager.rubyNum += 30;
                gameManager.SaveRubyAmount();
                EndTutorial();

                gameManager.audioManager.m_EffectAudio.PlayOneShot(rewardSound);

                dialogBox1.SetActive(false);
                dialogBox2.SetActive(true);
                break;
        }
    }

    public void PlayGameButton()
    {
        gameManager.Restart();
    }

    public void GoToLobbyButton()
    {
        gameManager.GoToLobby();
    }

    /// <summary>
    /// Marks completion in GameManager, in saved player data and in two PlayerPrefsX flags, then
    /// unlocks the Tutorial Complete achievement through EasyMobile GameServices with no callback.
    /// </summary>
    public void EndTutorial()
    {
        gameManager.tutorialComplete = true;
        gameManager.dataController.playerData.tutorialComplete = true;
        PlayerPrefsX.SetBool("TutorialSkip", true);
        PlayerPrefsX.SetBool("TutorialOn", false);

        GameServices.UnlockAchievement("Tutorial Complete", null);
    }

    /// <summary>
    /// DOTween.PlayAll resumes every paused tween, and speed is set straight to 40 rather than
    /// ramped.
    /// </summary>
    private void Recovery()
    {
        DOTween.PlayAll();
        gameManager.playerControl.currentSpeed = 40f;
        gameManager.fuelGaugeManager.m_ReduceValue = gameManager.fuelGaugeManager.m_ReduceMinValue;
        gameManager.upScoring = true;
    }
}
