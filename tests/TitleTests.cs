// Title scene "Intro" and cloud saves.
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using EasyMobile;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Playables;
using Xunit;

/// <summary>
/// Checks the title scene and the cloud save path. The areas covered are ad consent, offline start,
/// the lobby and game buttons, the quit dialog, and save round trips. Tests call IntroManager's
/// button handlers directly and step the host so scene loads finish. Relaunch is used where a value
/// must survive a restart.
/// </summary>
public class TitleTests : World
{
    /// <summary>
    /// Assert.Equal compares these arrays element by element, so consents must be granted in
    /// exactly this order.
    /// </summary>
    static readonly AdNetwork[] Both = { AdNetwork.UnityAds, AdNetwork.Chartboost };

    [Fact]
    public void TitleStart_AsksForAdConsentOnceThenGrantsItOnEveryLaunch()
    {
        IntroManager intro = Title();
        Assert.True(Shown(intro.agree) && Shown(intro.background));
        Assert.Equal(PlayState.Playing, intro.playableDirector.state);
        Assert.True(Advertisement.IsReady("rewardedVideo"));
        Assert.Contains("AppLovin: SDK initialised", Log.ToString());
        Assert.True(GameServices.IsInitialized());
        Assert.Empty(Advertising.GrantedConsents);

        // Agreeing hides the prompt and its background and grants both networks. After a relaunch,
        // consent is granted again without the prompt.
        intro.AgreeAds();
        Host.Step();
        Assert.False(Shown(intro.agree) || Shown(intro.background));
        Assert.Equal(Both, Advertising.GrantedConsents);
        Assert.Contains("AppLovin: user consent = true", Log.ToString());

        intro = Relaunch();
        Assert.False(Shown(intro.agree));
        Assert.Equal(Both, Advertising.GrantedConsents);
    }

    [Fact]
    public void Title_Offline_SkipsTheTimelineScalesInTheWarningAndDoesNotSignIn()
    {
        // Offline, the intro timeline does not play, the disconnection warning reaches full scale
        // within 1 s, and game services stay uninitialised.
        Offline();
        IntroManager intro = Title();
        Run(1);
        Assert.NotEqual(PlayState.Playing, intro.playableDirector.state);
        Assert.Equal(1, intro.internetDisconnetion.transform.localScale.x, 2);
        Assert.False(GameServices.IsInitialized());
    }

    [Fact]
    public void TitleToLobby_OpensTheLobbyWithThePlayersData()
    {
        IntroManager intro = Title();
        Data.rubyAmount = 70;
        intro.LobbyButton();
        // The first step switches the scene. The second lets the LobbyManager fill its ruby text
        // from Data.
        Host.Step();
        Assert.Equal("Lobby", Scene);
        Host.Step();
        Assert.Equal("70", Find<LobbyManager>().ruby.text);
    }

    [Fact]
    public void Title_OfflineLobby_ShowsRetryPromptAndRetriesUntilSignedIn()
    {
        Offline();
        IntroManager intro = Title();
        // Offline, the lobby button stays in Intro and shows the data failure prompt.
        intro.LobbyButton();
        Host.Step();
        Assert.Equal("Intro", Scene);
        Assert.True(Shown(intro.dataInitFailed));

        // Retry reloads the title with a new IntroManager. Exactly one DataController-tagged
        // object must remain, so the reload must not duplicate it.
        intro.RetryButton();
        Host.Step();
        IntroManager again = Find<IntroManager>();
        Assert.NotSame(intro, again);
        Assert.Equal(1, System.Linq.Enumerable.Count(Host.Objects, o => o.CompareTag("DataController")));

        again.LobbyButton();
        Host.Step();
        // The retry is pressed only after the connection returns and 2.1 s pass. Only then does it
        // open the lobby.
        Offline(false);
        Run(2.1f);
        again.RetryStartButton();
        Host.Step();
        Assert.Equal("Lobby", Scene);
    }

    [Fact]
    public void TitleToGame_StoresDifficultyAndTutorialThenOpensTheGame()
    {
        IntroManager intro = Title();
        intro.GameStartButton();
        Host.Step();
        Assert.True(Shown(intro.normalButton) && Shown(intro.hardButton) && Shown(intro.backButton));
        Assert.False(Shown(intro.lobbyButton) || Shown(intro.startButton));

        // Index 1 stores the hard difficulty and turns the tutorial on before the game scene
        // loads.
        intro.ChooseDifficulty(1);
        Host.Step();
        Assert.True(PlayerPrefsX.GetBool("DifficultyHard"));
        Assert.True(PlayerPrefsX.GetBool("TutorialOn"));
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void Title_SkippedTutorial_NormalRoundHasTutorialOff()
    {
        // Once TutorialSkip is set, choosing normal clears both TutorialOn and DifficultyHard,
        // even though both start true.
        PlayerPrefsX.SetBool("TutorialSkip", true);
        PlayerPrefsX.SetBool("TutorialOn", true);
        PlayerPrefsX.SetBool("DifficultyHard", true);
        IntroManager intro = Title();
        intro.GameStartButton();
        intro.ChooseDifficulty(0);
        Host.Step();
        Assert.False(PlayerPrefsX.GetBool("TutorialOn"));
        Assert.False(PlayerPrefsX.GetBool("DifficultyHard"));
    }

    [Fact]
    public void BackButton_EscapeOpensThePausingQuitDialogAndTheLinkOpens()
    {
        IntroManager intro = Title();
        // Escape opens the quit dialog at time scale 0. Choosing No closes it and restores 1.
        Host.HoldKey(KeyCode.Escape, true);
        Run(0.1f);
        Host.HoldKey(KeyCode.Escape, false);
        Assert.True(Shown(intro.quit));
        Assert.Equal(0, Time.timeScale);

        intro.quit.GetComponent<QuitButton>().NoButton();
        Host.Step();
        Assert.False(Shown(intro.quit));
        Assert.Equal(1, Time.timeScale);

        intro.OpenURLButton();
        Assert.Contains("OpenURL https://studio.example", Log.ToString());
        intro.quit.SetActive(true);
        // The dialog must be active for QuitApplication to take effect here.
        intro.quit.GetComponent<QuitButton>().QuitApplication();
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void Game_BackButtonOnHard_ResumesAt13()
    {
        // On a hard round, closing the dialog resumes at 1.3 rather than 1.
        GameManager game = Round(hard: true);
        Run(4);
        Host.HoldKey(KeyCode.Escape, true);
        Run(0.1f);
        Host.HoldKey(KeyCode.Escape, false);
        Assert.Equal(0, Time.timeScale);
        game.quit.GetComponent<QuitButton>().NoButton();
        Assert.Equal(1.3f, Time.timeScale);
    }

    [Fact]
    public void CloudSave_ProgressSurvivesARestartAndDeleteResetsIt()
    {
        Title();
        Run(3);
        Data.rubyAmount = 55;
        Data.levelStar[2] = 3;
        // SaveGame writes through at once, so the stored copy already holds 55.
        Controller.SaveGame();
        Assert.Equal(55, Saved().rubyAmount);

        IntroManager intro = Relaunch();
        Run(3);
        intro.LobbyButton();
        Run(2);
        Assert.Equal(3, Data.levelStar[2]);
        Assert.Equal("55", Find<LobbyManager>().ruby.text);

        // Deleting the save zeroes both the live data and the stored copy within 1.5 s.
        Controller.DeleteSavecGame();
        Run(1.5f);
        Assert.Equal(0, Data.rubyAmount);
        Assert.Equal(0, Saved().rubyAmount);
    }

    [Fact]
    public void CloudSave_ASaveNamingAnotherTypeIsRefused()
    {
        // A PlayerData round trip keeps its fields.
        byte[] good = DataController.ObjectToByteArraySerialize(new PlayerData { rubyAmount = 9 });
        Assert.Equal(9, DataController.Deserialize<PlayerData>(good).rubyAmount);

        var stream = new MemoryStream();
#pragma warning disable SYSLIB0011
        // A stream holding a GameData graph must throw SerializationException when it is read as
        // PlayerData.
        new BinaryFormatter().Serialize(stream, new GameData());
#pragma warning restore SYSLIB0011
        Assert.Throws<SerializationException>(() => DataController.Deserialize<PlayerData>(stream.ToArray()));
    }
}
