// Game scene, the level around the flight.
using System.Linq;
using System.Text.RegularExpressions;
using EasyMobile;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the Game scene by playing rounds through the World helpers. A test starts a round with
/// Flying or Round and jumps the plane to a z with MoveTo. It advances simulated time with Run, or
/// with RunUntil, which returns false if its limit in seconds passes first. It then checks what
/// Shown reports for panels, the values in Data and Saved, the calls GameServices recorded and the
/// lines in Log. Land is shared by every test that needs a finished level. It waits first for
/// resulting to become true and then for it to turn false again.
/// </summary>
public class LevelTests : World
{
    /// <summary>The base furthest ahead.</summary>
    static GameObject Base() => Host.Objects.Where(o => o.activeInHierarchy && o.CompareTag("Destination")).OrderBy(o => o.transform.position.z).Last();

    /// <summary>Jumps to just before this level's finish, lands and waits out the results.</summary>
    static void Land(GameManager game, System.Action beforeLanding = null)
    {
        // With obstacle spawning off, nothing new spawns in the way after the jump, so the landing
        // that follows depends only on the finish.
        game.obstacleSpawn = false;
        // Distances are in units of 100 along z from the level's start offset; with beforePosition
        // 0 this is z 10000, short of the level 1 finish, which another test expects between 10250
        // and 10350.
        MoveTo(game.beforePosition * 100 + 10000);
        Run(0.3f);
        // The callback runs after the short settle and before landing, so a test can set
        // deliverySuccess or check the finish object before the results are worked out.
        beforeLanding?.Invoke();
        // Each wait is capped at 20 simulated seconds; resulting turning true marks the landing,
        // and turning false again marks the results screen being up.
        Assert.True(RunUntil(() => game.resulting, 20), "landed");
        Assert.True(RunUntil(() => !game.resulting, 20), "results shown");
    }

    [Fact]
    public void Crates_BaseAtProgress8AndADroppedCrateOnItIsADelivery()
    {
        GameManager game = Flying();
        CrateManager crates = game.crateManager;
        game.obstacleSpawn = false;
        // z 800 is progress 8, far enough along for the first base to have spawned; it is expected
        // between z 1090 and 1120.
        MoveTo(800);
        Run(0.3f);
        GameObject target = Base();
        Assert.StartsWith("Lighthouse", target.name);
        Assert.InRange(target.transform.position.z, 1090, 1120);
        // The plane is put 100 short of the base and at its x, which the delivery assertion below
        // needs for the falling crate to land on it.
        MoveTo(target.transform.position.z - 100, target.transform.position.x);
        Press(crates.DropButton);
        // The drop empties the first slot's sprite while the second slot still shows a full crate.
        Assert.Equal("CrateEmpty", game.levelManager.crate[0].sprite.name);
        Assert.Equal("Crate", game.levelManager.crate[1].sprite.name);
        Assert.True(Shown(crates.sideScreen));
        Run(0.5f);
        GameObject crate = Obj("Crate");
        // The render camera follows the falling crate 30 units behind it on z, compared with 0
        // decimal places.
        Assert.Equal(crate.transform.position.z - 30, crates.renderCamera.transform.position.z, 0);
        Assert.True(RunUntil(() => game.deliverySuccess == 1, 3));
        // A delivered crate is switched off itself (activeSelf), not just hidden through a parent.
        Assert.False(crate.activeSelf);
        Run(5);
        Assert.False(Shown(crates.sideScreen));
    }

    [Fact]
    public void Crates_CooldownSaysPrepareAndEmptySaysNoMore()
    {
        GameManager game = Flying();
        CrateManager crates = game.crateManager;
        // Only one of the three drop presses made up to the check below takes a crate, leaving 4
        // of the five a round starts with, and the refused press shows prepareText.
        Press(game.Pause, crates.DropButton, game.Pause);
        Run(2.1f);
        Press(crates.DropButton, crates.DropButton);
        Assert.Equal(4, crates.crateCount);
        Assert.True(Shown(crates.prepareText));
        // Each 2.1 second gap outlasts the cooldown, so each of these 4 presses drops a crate and
        // the last one leaves every slot on the empty sprite.
        for (int i = 0; i < 4; i++)
        {
            Run(2.1f);
            Press(crates.DropButton);
        }
        Assert.All(game.levelManager.crate, slot => Assert.Equal("CrateEmpty", slot.sprite.name));
        Run(2.1f);
        Press(crates.DropButton);
        Assert.True(Shown(crates.noMoreText));
    }

    [Fact]
    public void ProgressAndBoss_MeterWarningBossWeatherFinishAndDistanceAchievement()
    {
        GameManager game = Flying();
        BossManager boss = game.bossManager;
        game.obstacleSpawn = false;
        MoveTo(5000);
        Run(0.3f);
        // At z 5000 the bar reads 50 (z / 100) and the meter reads 250 (z / 20), the ratio the
        // distance achievement below relies on.
        Assert.Equal(50, game.progressBar.value, 0);
        Assert.Equal(250, game.progressMeter);
        // bossSpawnPoint uses the same units of 100 along z, so multiplying by 100 reaches the
        // point where the warning and the rain start.
        MoveTo(boss.bossSpawnPoint * 100);
        Run(0.3f);
        Assert.True(Shown(boss.warningUI));
        Assert.True(game.weatherManager.rain.isPlaying);
        // After 5 seconds the warning is gone, the boss music plays and the directional light is
        // down to 0 to 2 decimals, with a PlayerLight object present instead.
        Run(5);
        Assert.False(Shown(boss.warningUI));
        Assert.Equal("Boss", game.audioManager.m_BGMAudio.clip.name);
        Assert.Equal(0, boss.directLight.intensity, 2);
        Assert.NotNull(GameObject.FindWithTag("PlayerLight"));
        GameObject monster = GameObject.FindWithTag("Boss");
        // The boss must appear ahead of the plane and no further than spawnDistAfterPlayer.
        Assert.InRange(monster.transform.position.z - Player.transform.position.z, 0, boss.spawnDistAfterPlayer);

        MoveTo(10000);
        Run(0.3f);
        Assert.InRange(Obj("Finishlevel1").transform.position.z, 10250, 10350);
        MoveTo(20000);
        Run(0.3f);
        // z 20000 gives a meter of 1000 by the 5000 to 250 ratio, which is where this distance
        // achievement unlocks.
        Assert.Contains("1000키로 비행", GameServices.UnlockedAchievements);
    }

    [Fact]
    public void Landing_TheFinishLandsThePlaneAndShowsTheResults()
    {
        GameManager game = Flying();
        LevelManager level = game.levelManager;
        Land(game);
        Assert.True(Shown(level.resultCanvas));
        Assert.False(Shown(level.topBar));
        int time = (int)game.levelTimer;
        // levelTimer is shown as two-digit minutes and seconds; for example 75 seconds gives "01 :
        // 15".
        Assert.Equal($"{time / 60:00} : {time % 60:00}", level.gameTime.text);
        Assert.Equal(game.scoreManager.score.ToString(), level.score.text);
        Assert.InRange(Player.transform.position.y, 2, 4);
        // A level 1 landing with no deliveries and no damage saves 2 stars for level 1.
        Assert.Equal(2, Saved().levelStar[0]);
        Assert.Contains("Level 1 Complete", GameServices.UnlockedAchievements);
        Assert.Contains("흠집없는 비행", GameServices.UnlockedAchievements);
    }

    [Fact]
    public void Results_FiveDeliveriesPayTwiceAndFiveMoreForThreeStars()
    {
        GameManager game = Flying();
        // Setting five deliveries just before landing gives 5 × 2 = 10 rubies plus 5 for the third
        // star, the 15 checked in getRuby and in Data.
        Land(game, () => game.deliverySuccess = 5);
        Assert.Equal("15", game.levelManager.getRuby.text);
        Assert.Equal(15, Data.rubyAmount);
        Assert.Equal(3, Saved().levelStar[0]);
        Assert.Contains("완벽한 배달", GameServices.UnlockedAchievements);
        Assert.Contains("완벽한 비행", GameServices.UnlockedAchievements);
    }

    [Fact]
    public void Results_RubiesCaughtInTheRoundReachTheLobby()
    {
        GameManager game = Flying();
        // One ruby is placed in the plane's path, so the round's haul is 1; it must appear on the
        // results screen, in the lobby and in the saved data.
        Place("Ruby", 15);
        Run(0.5f);
        Land(game);
        Assert.Equal("1", game.levelManager.getRuby.text);
        Press(game.GoToLobby);
        Run(1.5f);
        Assert.Equal("1", Find<LobbyManager>().ruby.text);
        Assert.Equal(1, Saved().rubyAmount);
    }

    [Fact]
    public void Results_FewerStarsKeepTheSavedStars()
    {
        GameManager game = Flying(d => d.levelStar[0] = 3);
        Land(game);
        // This landing earns two stars, so star[1] is at full scale and star[2] at 0, yet the
        // saved 3 stars are not lowered.
        Assert.Equal(new[] { 1f, 0f }, new[] { game.levelManager.star[1].transform.localScale.x, game.levelManager.star[2].transform.localScale.x });
        Assert.Equal(3, Data.levelStar[0]);
    }

    [Fact]
    public void NextLevel_TakesOffIntoLevel2WithItsSpawnsMusicBossAndFinish()
    {
        GameManager game = Flying();
        // One crate dropped in level 1 lets the check below show that the next level refills slot
        // 0 and resets the count to 5.
        Press(game.crateManager.DropButton);
        Land(game);
        Press(() => game.levelManager.NextLevel(false));
        Assert.Equal(2, game.levelNum);
        Assert.Equal("Glacier", game.audioManager.m_BGMAudio.clip.name);
        Assert.False(Shown(game.levelManager.resultCanvas));
        Assert.True(RunUntil(() => game.playerControl.activeControl, 8));
        Assert.Equal("Crate", game.levelManager.crate[0].sprite.name);
        Assert.Equal(5, game.crateManager.crateCount);
        Assert.True(RunUntil(() => Host.Objects.Any(o => o.activeInHierarchy && o.name.StartsWith("Glacier")), 8));

        // Level 2 starts at its own offset, so every later jump is made relative to start rather
        // than to z 0.
        float start = game.beforePosition * 100;
        game.obstacleSpawn = false;
        MoveTo(start + 800);
        Run(0.3f);
        Assert.Equal("AntarcticBase", Base().name);
        MoveTo(start + game.bossManager.bossSpawnPoint * 100);
        // The extra 5 seconds wait out the boss warning, after which the level 2 boss clone
        // exists.
        Run(5.3f);
        Assert.NotNull(Obj("Boss2(Clone)"));
        MoveTo(start + 10000);
        Run(0.3f);
        Assert.NotNull(Obj("Finishlevel2"));
    }

    [Fact]
    public void NextLevel_WithAnAd_RefillsFuelAndHealth()
    {
        GameManager game = Flying();
        Land(game);
        // Fuel and health are lowered first so that the rewarded ad's refill to the sliders'
        // maximums can be seen; the health slider is compared to 1 decimal place.
        game.fuelSlider.value = 40;
        Health.TakeDamage(50);
        Run(1);
        Press(() => game.levelManager.NextLevel(true));
        Assert.Contains("Unity Ads: showed ad rewardedVideo", Log.ToString());
        Run(2.5f);
        Assert.Equal(game.fuelSlider.maxValue, game.fuelSlider.value, 0);
        Assert.Equal(game.healthSlider.maxValue, Health.m_CurrentHealth);
        Assert.Equal(game.healthSlider.maxValue, game.healthSlider.value, 1);
    }

    [Fact]
    public void NextLevel_UpToLevel5WhichEndsWithTheFinishButton()
    {
        GameManager game = Flying();
        for (int level = 1; level < 5; level++)
        {
            Land(game);
            Assert.Contains($"Level {level} Complete", GameServices.UnlockedAchievements);
            Press(() => game.levelManager.NextLevel(false));
            // m_inGameBGMClip is indexed from zero, so after finishing level N the clip at index N
            // is the one for level N + 1.
            Assert.Same(game.audioManager.m_inGameBGMClip[level], game.audioManager.m_BGMAudio.clip);
            Assert.True(RunUntil(() => game.playerControl.activeControl, 8));
        }
        // The finish object of level 5 is checked inside the callback because it must exist before
        // the landing.
        Land(game, () => Assert.NotNull(Obj("Finishlevel5")));
        Assert.Contains("Level 5 Complete", GameServices.UnlockedAchievements);
        // The final level replaces the normal results button with the finish button and plays the
        // confetti particles.
        Assert.False(Shown(game.levelManager.normalButton));
        Assert.True(Shown(game.levelManager.finishButton));
        Assert.True(game.levelManager.confettiRain.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void PauseAndOptions_PauseResumeOptionQuitAndVibration()
    {
        GameManager game = Flying();
        Press(game.Pause);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown(game.pauseButton));
        Assert.True(game.audioManager.m_LowPassFilter.enabled);
        float z = Player.transform.position.z;
        Run(1);
        // With timeScale at 0, a second of Run leaves the plane's z exactly where it was.
        Assert.Equal(z, Player.transform.position.z);

        Press(() => game.Option(true));
        Assert.True(Shown(game.optionPanel) && !Shown(game.pauseButton));
        // Vibration is turned off, and the options closed, while the game is still paused.
        Press(() => game.ChangingVibrationButton(false), () => game.Option(false));
        Assert.True(!Shown(game.optionPanel) && Shown(game.pauseButton));
        Assert.False(game.vibrationToggle.isOn);
        Press(game.Quit);
        Assert.True(Shown(game.acceptQuitButton) && !Shown(game.pauseButton));
        // The second Quit closes the accept panel and Pause then resumes, bringing timeScale back
        // to 1 and turning the low-pass filter off.
        Press(game.Quit, game.Pause);
        Assert.False(Shown(game.acceptQuitButton) || Shown(game.pauseButton));
        Assert.Equal(1, Time.timeScale);
        Assert.False(game.audioManager.m_LowPassFilter.enabled);

        // With vibration off, damage logs no Vibrate; after 1.5 seconds the off setting is found
        // in the saved data.
        Health.TakeDamage(10);
        Assert.DoesNotContain("Vibrate", Log.ToString());
        Run(1.5f);
        Assert.False(Saved().vibration);

        // The pause menu's Lobby opens a lobby that runs at normal speed.
        Press(game.Pause, game.GoToLobby);
        // One step lets the scene switch finish before StoreManager is looked up.
        Host.Step();
        StoreManager store = Find<StoreManager>();
        // Model 11 is refused as in the shop tests, and buyFailed reaching scale 0.5 after a
        // second of Run shows that time moves.
        store.selectModelNum = 11;
        Press(() => store.BuyButton(0));
        Run(1);
        Assert.Equal(0.5f, store.buyFailed.transform.localScale.x, 2);
    }

    [Fact]
    public void Pause_OnHard_ResumesAt13()
    {
        GameManager game = Round(hard: true);
        // Pausing and resuming on a hard round brings time back to 1.3 rather than to 1.
        Run(4.5f);
        Press(game.Pause, game.Pause);
        Assert.Equal(1.3f, Time.timeScale);
    }

    [Fact]
    public void AfterDeath_ResultsThenContinueGoesOnToTheFinishThenLobbySaves()
    {
        GameManager game = Flying();
        Health.TakeDamage(100);
        Run(4);
        Assert.True(Shown(game.deadCanvas));
        // The death screen shows the meter with a " km" suffix and the score as plain text.
        Assert.Equal(game.progressMeter + " km", game.flightDist.text);
        Assert.Equal(game.scoreManager.score.ToString(), game.score.text);
        // A round that is not hard reports its score and distance to the leaderboards with the
        // _Normal suffix.
        Assert.Contains(("Score_Normal", (long)game.scoreManager.score), GameServices.ReportedScores);
        Assert.Contains(("Flight Distance_Normal", (long)game.progressMeter), GameServices.ReportedScores);

        // Continue clears the death, shows the main canvas and puts health and fuel back to 100.
        Press(game.Continue);
        Assert.False(game.isDead || Shown(game.deadCanvas));
        Assert.True(Shown(game.mainCanvas));
        Assert.Equal(100, Health.m_CurrentHealth);
        Assert.Equal(100, game.fuelSlider.value);
        Run(2.5f);
        Assert.True(game.playerControl.activeControl);
        Press(game.crateManager.DropButton);
        Assert.Equal("CrateEmpty", game.levelManager.crate[0].sprite.name);
        float timer = game.levelTimer, progress = game.progressBar.value;
        Run(2);
        // Two more seconds must advance the timer and the progress bar while fuel drains below
        // 100, showing that the round really resumed.
        Assert.True(game.levelTimer > timer && game.progressBar.value > progress && game.fuelSlider.value < 100);

        Land(game);
        Assert.Contains("Level 1 Complete", GameServices.UnlockedAchievements);
        int meter = game.progressMeter;
        Press(game.GoToLobby);
        Assert.Equal("Lobby", Scene);
        Run(1.5f);
        // The death count of 1 and the flight distance are found in the saved data once the lobby
        // has had 1.5 seconds.
        Assert.Equal(new[] { 1, meter }, new[] { Saved().deadTime, Saved().flightDist });
    }

    [Theory]
    [InlineData(false, "0 1 1 2")]
    [InlineData(true, "0 0 0 0")]
    public void AfterDeath_RestartReloadsAndEverySecondRoundShowsAnAdInTurn(bool removeAd, string adsAfterEachRound)
    {
        GameManager game = Round(data: d => d.removeAd = removeAd);
        string ads = "";
        for (int round = 0; round < 4; round++)
        {
            Health.TakeDamage(100);
            Run(2);
            // The log keeps growing across restarts, so each count is a running total; "0 1 1 2"
            // means an ad after the second and fourth deaths only.
            ads += " " + Regex.Matches(Log.ToString(), "Chartboost: showed|Unity Ads: showed ad video").Count;
            Press(game.Restart);
            // The old game is read before the assignment runs, so this checks that Restart built a
            // new GameManager and then points the loop at it.
            Assert.NotSame(game, game = Find<GameManager>());
            Host.Step();
        }
        Assert.Equal(adsAfterEachRound, ads.Trim());
        // Without removeAd, a Chartboost ad must come before a Unity Ads video, so the two
        // networks take turns.
        if (!removeAd) Assert.Matches("Chartboost: showed(.|\n)*Unity Ads: showed ad video", Log.ToString());
    }
}
