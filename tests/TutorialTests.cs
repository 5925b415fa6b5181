// The tutorial round and the unused pinch zoom.
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the tutorial round from its first hint to the lobby, then checks the restart and skip
/// path. It also drives CameraPinchZoom on a lobby camera with fake touches. The walkthrough uses a
/// table of hints in order. For each hint it waits until the hint shows, checks that the plane has
/// stopped, presses that hint's NextButton indices, and checks that the plane flies again. At the
/// end it checks the reward, the saved flags and the achievement.
/// </summary>
public class TutorialTests : World
{
    [Fact]
    public void Tutorial_EachTriggerPausesWithItsHintAndTheButtonsWalkThroughToTheReward()
    {
        GameManager game = Round(tutorial: true);
        TutorialScript t = Find<TutorialScript>();
        Assert.NotNull(t);
        // The tutorial round starts with exactly two active DRock2 obstacles.
        Assert.Equal(2, System.Linq.Enumerable.Count(Host.Objects, o => o.activeInHierarchy && o.name == "DRock2"));
        // Each hint is paired with the NextButton indices that close it. The progress hint needs
        // four presses, 8 to 11, and the indices run 0–13 in order.
        var steps = new (GameObject hint, int[] buttons)[]
        {
            (t.introPanel, new[] { 0 }), (t.healthIndicator, new[] { 1 }), (t.moveIndicator, new[] { 2 }), (t.extraIndicator, new[] { 3 }),
            (t.boastIndicator, new[] { 4 }), (t.destinationIndicator, new[] { 5 }), (t.dropCrateIndicator, new[] { 6 }),
            (t.crateIndicator, new[] { 7 }), (t.progressIndicator, new[] { 8, 9, 10, 11 }), (t.freePlay, new[] { 12 }), (t.endingPanel, new[] { 13 }),
        };
        foreach (var step in steps)
        {
            Assert.True(RunUntil(() => Shown(step.hint), 20), step.hint.name);
            Run(1.5f);
            Assert.True(game.playerControl.currentSpeed == 0, step.hint.name + " pauses");
            if (step.hint == t.moveIndicator)
            {
                // The finger has grown in and out once and faded away.
                Run(1.6f);
                Transform finger = t.moveIndicator.GetComponentInChildren<TutorialTouchIndicator>().transform;
                Assert.Equal(1.3f, finger.localScale.x, 2);
                Assert.Equal(0, finger.GetComponent<Image>().color.a, 2);
            }
            foreach (int button in step.buttons) Press(() => t.NextButton(button));
            // The ending panel leads to the lobby and not back to flight, so its speed is not
            // checked.
            if (step.hint != t.endingPanel) Assert.True(game.playerControl.currentSpeed > 30, step.hint.name + " resumes");
        }
        Assert.Equal(1, t.dialogBox1.transform.localScale.x, 2);
        Assert.True(Shown(t.dialogBox2));
        // The walkthrough ends with 30 rubies. The completion flag is saved and TutorialOn is
        // cleared.
        Assert.Equal(30, game.rubyNum);
        // The crate dropped at the drop hint landed on the lighthouse.
        Assert.Equal(1, game.deliverySuccess);
        Assert.True(Data.tutorialComplete);
        Assert.False(PlayerPrefsX.GetBool("TutorialOn"));
        Assert.Contains("Tutorial Complete", GameServices.UnlockedAchievements);

        Press(t.GoToLobbyButton);
        Assert.Equal("Lobby", Scene);
        Run(1.5f);
        Assert.True(Saved().tutorialComplete);
        Assert.Equal(30, Saved().rubyAmount);
    }

    [Fact]
    public void Tutorial_PlayGameRestartsThenSkipGoesToTheLobbyForGood()
    {
        Round(tutorial: true);
        Run(1);
        // PlayGameButton reloads a round that is still a tutorial. Skip asks for confirmation
        // first, then goes to the lobby, sets TutorialSkip and clears TutorialOn.
        Press(Find<TutorialScript>().PlayGameButton);
        GameManager game = Find<GameManager>();
        Assert.True(game.tutorialOn);
        Press(game.TutorialSkipCheck);
        Assert.True(Shown(game.tutorialSkipConfirm));
        Press(game.TutorialSkip);
        Assert.Equal("Lobby", Scene);
        Assert.True(PlayerPrefsX.GetBool("TutorialSkip"));
        Assert.False(PlayerPrefsX.GetBool("TutorialOn"));
    }

    [Fact]
    public void PinchZoom_TwoTouchesChangeTheZoomWithinItsLimits()
    {
        Lobby();
        Camera camera = Camera.main;
        camera.orthographic = true;
        camera.orthographicSize = 20;
        camera.gameObject.AddComponent<CameraPinchZoom>().mainCamera = camera;
        // Builds a touch at (x, 500) that moved by dx since the last frame.
        Touch Finger(int id, float x, float dx) => new Touch { fingerId = id, position = new Vector2(x, 500), deltaPosition = new Vector2(dx, 0) };

        // The fingers at 100 and 200 moved apart by 10 each, so they were 80 apart and are now
        // 100. One step zooms in from 20 to 10, and the next stops at 7. Pinching the other way
        // stops at 24.
        Host.SetTouches(Finger(0, 100, -10), Finger(1, 200, 10));
        Host.Step();
        Assert.Equal(10, camera.orthographicSize, 3);
        Host.Step();
        Assert.Equal(7, camera.orthographicSize, 3);
        Host.SetTouches(Finger(0, 100, 10), Finger(1, 200, -10));
        Run(0.5f);
        Assert.Equal(24, camera.orthographicSize, 3);

        // With a perspective camera, the same touches change the field of view: 70 after one step,
        // reaching 179.9 and staying there. Clearing all touches leaves it unchanged.
        camera.orthographic = false;
        Host.Step();
        Assert.Equal(70, camera.fieldOfView, 3);
        Run(5);
        Assert.Equal(179.9f, camera.fieldOfView, 3);
        Host.SetTouches();
        Host.Step();
        Assert.Equal(179.9f, camera.fieldOfView, 3);
    }
}
