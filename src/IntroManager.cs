/*
 * Runs the title screen: on start it fades the music in, sets up the ad SDKs, and either plays the
 * intro timeline or shows an offline panel, then shows the ad-consent panel until consent has been
 * stored once. Lobby and Start both require the runtime and game services to be initialized. If
 * they are not, the data init is retried and a failure panel is shown; its retry repeats the
 * button recorded in whichOne. Start reveals the difficulty buttons, and picking one saves the
 * difficulty and tutorial flags before loading the Game scene.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;
using UnityEngine.Monetization;
using Random = UnityEngine.Random;

public class IntroManager : MonoBehaviour
{
    public PlayableDirector playableDirector;
    public DataController dataController;
    public bl_SceneLoader bl_SceneLoader;

    [Header("UI")]
    public GameObject lobbyButton;
    public GameObject startButton;
    public GameObject normalButton;
    public GameObject hardButton;
    public GameObject backButton;
    public GameObject background;
    public GameObject internetDisconnetion;
    public GameObject dataInitFailed;
    public GameObject agree;
    public GameObject quit;

    public AudioSource bgmSource;
    public AudioSource effectSource;

    public AudioClip buttonSound;


    /// <summary>
    /// Last menu button pressed, 1 for Lobby and 2 for Start, so RetryStartButton can repeat it;
    /// while it is still 0, retry only hides the panels.
    /// </summary>
    private int whichOne;
    private bool tutorialSkip;
    private string gameId = "YOUR_UNITY_ADS_GAME_ID";  // This is the game ID assigned by the Unity Dashboard
    
    private void Start()
    {
        bgmSource.DOFade(0.8f, 2);
        Application.targetFrameRate = 60;
        // Read once here, so ChooseDifficulty uses the value from scene start.
        tutorialSkip = PlayerPrefsX.GetBool("TutorialSkip");
        if (Monetization.isSupported)
        {
            Monetization.Initialize(gameId, true);
        }
        Advertising.HeyzapClient.Init();
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);

        AppLovin.InitializeSdk();
        AppLovin.SetIsAgeRestrictedUser("false");

        // Going offline only skips the timeline; the consent check below still runs, so the
        // offline and consent panels can both appear.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            background.SetActive(true);
            internetDisconnetion.transform.DOScale(1, 0.5f).SetEase(Ease.OutElastic);
        }
        else
        {
            playableDirector.Play();
        }
        // Once AgreeAds has stored true, each later launch grants consent to the ad networks here
        // instead of showing the panel.
        if (PlayerPrefsX.GetBool("AgreeAds", false) == false)
        {
            background.SetActive(true);
            agree.SetActive(true);
        }
        else
        {
            Advertising.GrantDataPrivacyConsent(AdNetwork.UnityAds);
            Advertising.GrantDataPrivacyConsent(AdNetwork.Chartboost);
            AppLovin.SetHasUserConsent("true");
        }
    }

    private void FixedUpdate()
    {
        if(Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            quit.SetActive(true);
        }
    }

    public void LobbyButton()   //Lobby Button 눌렀을 때
    {
        effectSource.PlayOneShot(buttonSound);
        whichOne = 1;
        if (RuntimeManager.IsInitialized() == false || GameServices.IsInitialized() == false)
        {
            // Init is started again right away, so pressing retry on the failure panel may then
            // find the services ready.
            dataController.Init();
            background.SetActive(true);
            dataInitFailed.SetActive(true);
        }
        else
        {
            bgmSource.DOFade(0, 1f);
            dataController.LoadGame();
            bl_SceneLoader.LoadLevel("Lobby");
        }

    }

    public void GameStartButton()   //Start 버튼 눌렀을 때
    {
        effectSource.PlayOneShot(buttonSound);
        whichOne = 2;
        if (RuntimeManager.IsInitialized() == false || GameServices.IsInitialized() == false)
        {
            dataController.Init();
            background.SetActive(true);
            dataInitFailed.SetActive(true);
        }
        else
        {
            lobbyButton.SetActive(false);
            startButton.SetActive(false);
            normalButton.SetActive(true);
            hardButton.SetActive(true);
            backButton.SetActive(true);
        }
        
    }

    public void ChooseDifficulty(int dif)   //Normal, Hard 버튼 눌렀을 때
    {
        // Any value other than 0 or 1 leaves the stored difficulty unchanged.
        if (dif == 0) { PlayerPrefsX.SetBool("DifficultyHard", false); }
        if (dif == 1) { PlayerPrefsX.SetBool("DifficultyHard", true); }
        bgmSource.DOFade(0, 1f);

        // The tutorial flag is written only while the tutorial is incomplete; afterwards the
        // previous TutorialOn value stays. For example, TutorialSkip true and tutorial incomplete
        // gives TutorialOn false.
        if (!dataController.playerData.tutorialComplete) {
            if (tutorialSkip)
            {
                PlayerPrefsX.SetBool("TutorialOn", false);
            }
            else
            {
                PlayerPrefsX.SetBool("TutorialOn", true);
            }
            
        }
        dataController.LoadGame();
        bl_SceneLoader.LoadLevel("Game");
    }

    public void RetryButton()   //Retry 버튼 눌렀을 때
    {
        dataController.Init();
        // Reloads build index 0, which restarts the scene so Start runs its checks again.
        SceneManager.LoadScene(0);
    }

    public void RetryStartButton()  //Start 버튼에서 Retry 버튼 눌렀을 때
    {
        // The panels are hidden before the replay; if services are still not initialized, the
        // replayed button shows them again.
        if (dataInitFailed.activeInHierarchy) { dataInitFailed.SetActive(false); }
        if (background.activeInHierarchy) { background.SetActive(false); }
        if (whichOne == 1) { LobbyButton(); }
        else if (whichOne == 2) { GameStartButton(); }

        
    }
    public void AgreeAds()  //광고 동의 시
    {
        Advertising.GrantDataPrivacyConsent(AdNetwork.UnityAds);
        Advertising.GrantDataPrivacyConsent(AdNetwork.Chartboost);
        AppLovin.SetHasUserConsent("true");

        PlayerPrefsX.SetBool("AgreeAds", true);
        agree.SetActive(false);
        background.SetActive(false);
    }

    public void OpenURLButton()
    {
        Application.OpenURL("https://studio.example/2");
    }
}
