/*
 * Advances a numbered tutorial each time the player enters a trigger. The step number lives in
 * gameManager.tutorialTriggerNum, so each new contact, from this trigger or any copy, runs the
 * next step and then increments it. Most steps call CommonAction to freeze play, then show one
 * TutorialScript panel and sometimes re-enable the single feature that step teaches.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialTriggerManager : MonoBehaviour
{
    GameManager gameManager;
    TutorialScript tutorial;
    PlayerControlButton controlButton;

    bool check;

    private void Start()
    {
        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
        tutorial = GameObject.FindWithTag("Tutorial").GetComponent<TutorialScript>();
        controlButton = GameObject.FindWithTag("ControlButton").GetComponent<PlayerControlButton>();
    }

    private void OnEnable()
    {
        // Resetting check on enable lets a trigger reused from a pool fire again; within one
        // activation it fires only once.
        check = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !check)
        {
            check = true;

            // Numbers above 11 match no case, so the contact only increments the counter.
            switch (gameManager.tutorialTriggerNum)
            {
                case 0:
                    CommonAction();
                    tutorial.introPanel.SetActive(true);
                    break;
                case 1:
                    CommonAction();
                    tutorial.healthIndicator.SetActive(true);
                    break;
                case 2:
                    CommonAction();
                    tutorial.moveIndicator.SetActive(true);
                    break;
                case 3:
                    CommonAction();
                    tutorial.extraIndicator.SetActive(true);
                    gameManager.bonusManager.bonusItem[1].SetActive(true);
                    break;
                case 4:
                    CommonAction();
                    tutorial.boastIndicator.SetActive(true);
                    // Set after CommonAction has cleared it, so boosting is the one action left on
                    // for this step.
                    gameManager.boastManager.boastEnable = true;
                    break;
                // Step 5 shows no panel and does not pause play. It takes control away, centres
                // the plane over one second and places the lighthouse 267 units ahead.
                case 5:
                    controlButton.TurnStraight();
                    gameManager.boastManager.BoastSpeedDown();
                    gameManager.boastManager.boastEnable = false;
                    gameManager.playerControl.activeControl = false;
                    other.transform.DOMoveX(0, 1);
                    var lighthouse = Singleton<ObjectPool>.Instance.PopFromPool("Lighthouse1", null);
                    lighthouse.transform.position = new Vector3(0, lighthouse.transform.position.y, other.transform.position.z + 267);
                    lighthouse.SetActive(true);
                    break;
                case 6:
                    CommonAction();
                    tutorial.destinationIndicator.SetActive(true);
                    break;
                case 7:
                    CommonAction();
                    tutorial.dropCrateIndicator.SetActive(true);
                    // Set after CommonAction has disabled crates, so crate dropping is what this
                    // step unlocks.
                    gameManager.crateManager.ableToUse = true;
                    break;
                case 8:
                    CommonAction();
                    tutorial.crateIndicator.SetActive(true);
                    break;
                case 9:
                    CommonAction();
                    tutorial.progressIndicator.SetActive(true);
                    break;
                case 10:
                    CommonAction();
                    tutorial.freePlay.SetActive(true);
                    break;
                case 11:
                    CommonAction();
                    tutorial.endingPanel.SetActive(true);
                    break;
            }

            gameManager.tutorialTriggerNum++;
        }
    }

    void CommonAction()
    {
        // Pausing every DOTween tween also halts the fuel warning flash, pickup spins and refill
        // tweens that are running.
        DOTween.PauseAll();
        gameManager.playerControl.currentSpeed = 0;
        // A drain of 0 makes the FuelGaugeManager Timer subtract nothing on each tick, so fuel
        // holds steady unless the value is set again.
        gameManager.fuelGaugeManager.m_ReduceValue = 0;
        // State 3 makes every fuel pickup caught from now on refill the gauge instead of becoming
        // a stored bonus.
        gameManager.bonusManager.enableState = 3;
        gameManager.playerControl.activeControl = false;
        gameManager.crateManager.ableToUse = false;
        gameManager.boastManager.boastEnable = false;
        gameManager.upScoring = false;
    }
}
