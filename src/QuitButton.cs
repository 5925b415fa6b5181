/*
 * Pauses the game while the quit alert is shown. No resumes at a time scale of 1.3 if the hard
 * difficulty is saved in PlayerPrefsX, or 1 otherwise, and then hides the alert.
 */
using UnityEngine;

//show off alert UI when back button
public class QuitButton : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip popupSound;
    private bool difficultyHard;

    private void Start()
    {
        difficultyHard = PlayerPrefsX.GetBool("DifficultyHard");
    }

    private void OnEnable()
    {
        // A time scale of 0 halts scaled-time movement and tweens until NoButton sets it again.
        Time.timeScale = 0;

        if (audioSource != null)
        {
            audioSource.PlayOneShot(popupSound);
        }
    }

    public void QuitApplication()
    {
        Application.Quit();
    }

    public void NoButton()
    {
        if (difficultyHard)
        {
            Time.timeScale = 1.3f;
        }
        else
        {
            Time.timeScale = 1;
        }

        gameObject.SetActive(false);
    }
}
