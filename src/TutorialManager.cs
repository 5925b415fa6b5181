/*
 * Sets up the tutorial run at scene start, but only when the tutorial is not yet complete and the
 * TutorialOn preference is set. In that case it spawns the tutorial canvas and trigger and places
 * two pooled rocks on the centre line at z 230 and 390.
 */
using DG.Tweening;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    [Header("Script")]
    public GameManager gameManager;

    [Header("Prefab")]
    public GameObject tutorialCanvas;
    public GameObject tutorialTrigger;

    GameObject rock;
    GameObject rock2;

    bool tutorialComplete;
    bool tutorialOn;

    private void Start()
    {
        tutorialComplete = gameManager.tutorialComplete;
        tutorialOn = PlayerPrefsX.GetBool("TutorialOn");
        // Both rocks are popped from the pool in every case; they are positioned and activated
        // only inside the check.
        rock = Singleton<ObstaclePool>.Instance.PopFromPool("DRock2", null);
        rock2 = Singleton<ObstaclePool>.Instance.PopFromPool("DRock2", null);

        if (!tutorialComplete && tutorialOn)
        {
            Instantiate(tutorialCanvas);
            Instantiate(tutorialTrigger);
            rock.transform.position = new Vector3(0, rock.transform.position.y, 230);
            rock2.transform.position = new Vector3(0, rock.transform.position.y, 390);
            rock.SetActive(true);
            rock2.SetActive(true);
        }
    }
}
