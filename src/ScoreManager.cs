using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the score while GameManager.upScoring is on and shows it. Each run of Scoring ends at
/// the finish, and LevelManager starts a new one at every take-off.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public GameManager gameManager;

    [Header("UI")]
    public Text scoreText;

    public int score;

    private WaitForSeconds interval = new WaitForSeconds(0.1f);

    void Start()
    {
        // The first level has no take-off, so its scoring starts here.
        StartCoroutine(Scoring());
    }

    public IEnumerator Scoring()
    {
        while (!gameManager.finishGame)
        {
            // One point every 0.1 s; nothing counts while dead, and a pause freezes the wait.
            if (gameManager.upScoring && !gameManager.isDead)
            {
                score++;
                scoreText.text = score.ToString();
            }

            yield return interval;
        }
    }
}
