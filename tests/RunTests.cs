/*
 * Plays level 1 through its start, steering, segment tracking, finish and the move to level 2 on a
 * scene from Play.Start. Each test taps the start button, runs the game for a set time and then
 * checks screens, the coin's motion, the logged analytics, saved progress and event counts.
 * Handlers are attached to the EnteringSegment and CoinLanded events before the time they must
 * catch.
 */
using System.Linq;
using CoinRush.Components;
using HyperCasual;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests
{
    [Fact]
    public void PlayOpensTheHudAndTheCoinRollsDownTheTrack()
    {
        SceneBuilder scene = Play.Start();
        LevelInterfaceManager screens = LevelInterfaceManager.Instance;

        Assert.True(screens.StartRunMenu.activeSelf);
        // The start menu holds time at 0 until Play is tapped.
        Assert.Equal(0f, Time.timeScale);

        Assert.True(scene.Tap("Play"));
        Engine.Run(1.2f);

        // The tutorial shows on level 0, then fades out and closes.
        Image finger = screens.TutorialHud.GetComponent<FingerTutorial>().FadeTarget;
        Assert.True(screens.TutorialHud.activeSelf);
        // After 1.2 the finger is partly faded, with alpha strictly between 0 and 1; by 2.0 the
        // tutorial has closed.
        Assert.InRange(finger.color.a, 0.01f, 0.99f);
        Engine.Run(0.8f);
        Assert.False(screens.TutorialHud.activeSelf);

        Assert.False(screens.StartRunMenu.activeSelf);
        Assert.True(screens.LevelHud.activeSelf);
        // The level label shows level index 0 as 1.
        Assert.Contains("关卡 1", scene.Show());
        Assert.True(Play.Logged("missionStarted::{isTutorial=False, missionID=1, missionName=1, missionStartedType=new, userXP=0, skinName="));
        Assert.True(scene.Coin.alive);
        // After 1.2 the coin rolls forward at 95 to 100 percent of CoinForwardSpeed and has
        // covered 15 to 25 on z.
        Assert.InRange(scene.Coin.Body.velocity.z, scene.Coin.CoinForwardSpeed * 0.95f, scene.Coin.CoinForwardSpeed);
        Assert.InRange(scene.Coin.transform.position.z, 15f, 25f);
        Play.NoExceptions();
    }

    [Fact]
    public void DraggingSidewaysTurnsTheCoinUpToMaxAngleAndReleasingKeepsTheHeading()
    {
        SceneBuilder scene = Play.Start();
        scene.Tap("Play");
        Engine.Run(0.5f);

        Engine.FingerDown(540f, 400f);
        Engine.Frame();
        // A 500 pixel drag to the right saturates targetRatio at 1, and the heading stays between
        // 55 and MaxAngle after release.
        Engine.FingerMove(1040f, 400f);
        Engine.Frame();
        Engine.FingerUp();
        Engine.Run(0.8f);

        Assert.Equal(1f, scene.Coin.targetRatio);
        Assert.InRange(scene.Coin.transform.eulerAngles.y, 55f, scene.Coin.MaxAngle + 0.01f);
        Assert.True(scene.Coin.transform.position.x > 1f);
        Play.NoExceptions();
    }

    [Fact]
    public void EnteringEachSegmentIsTrackedAndTheProgressBarFollowsTheCoin()
    {
        SceneBuilder scene = Play.Start();
        int entered = 0;
        scene.Run.EnteringSegment += (sender, args) => entered++;
        scene.Tap("Play");
        // After 4 seconds the coin has entered two segments, the last being Gate at index 2, and
        // the follow camera was reset once per entry.
        Engine.Run(4f);

        LevelLayoutManager layout = scene.Run.GetComponent<LevelLayoutManager>();
        Assert.Equal(2, entered);
        Assert.Equal("Gate", scene.Run.GetLastActiveSegment());
        Assert.Equal(2, scene.Run.GetSegmentIndex());
        Assert.Equal(2, layout.CurrentSegmentIndex);
        Assert.Equal(2, Engine.Log.Count(line => line.Contains("TransformReset::Resetting::Follow Camera")));

        Slider progress = LevelInterfaceManager.Instance.LevelHud.GetComponent<LevelProgressDisplay>().Slider;
        // The slider is the coin's z over LevelSize, compared to one decimal.
        Assert.Equal(scene.Coin.transform.position.z / layout.LevelSize, progress.value, 1);
        Play.NoExceptions();
    }

    [Fact]
    public void CrossingTheFinishLineLandsTheCoinSavesTheLevelAndOpensTheCompletedMenu()
    {
        SceneBuilder scene = Play.Start();
        bool landed = false;
        scene.Coin.CoinLanded += (sender, args) => landed = true;
        scene.Tap("Play");
        // Twelve seconds are enough to reach the finish, jump and land.
        Engine.Run(12f);

        LevelEndSegment end = scene.Run.GetEndSegment();
        Assert.True(end.GetComponentInChildren<FinishLine>().ActivateOnTouch.All(item => item.activeSelf));
        Assert.Equal("Confetti", SingletonLoad<SoundManager>.Instance.overlappingSfxSource.clip.name);
        Assert.True(Play.Logged("LogDNA::Send::missionCompleted"));
        Assert.True(end.FinalJump.PlayerLeftJump);
        Assert.True(landed);
        Assert.Equal(end.LandingTarget.position.x, scene.Coin.transform.position.x, 2);
        // The coin lands in line with LandingTarget on x and rolls on more than 5 past it on z.
        Assert.True(scene.Coin.transform.position.z > end.LandingTarget.position.z + 5f);

        Assert.Equal(1, PlayerPrefs.GetInt("current_level"));
        // current_level advances to 1 while the highest_completed_level pref stays 0;
        // StatisticsService keeps its own value of 1 under that name.
        Assert.Equal(0, PlayerPrefs.GetInt("highest_completed_level"));
        Assert.Equal(1, StatisticsService.GetStat("highest_completed_level"));
        Assert.True(Play.Logged("PSDKWrapper::Interstitial::postLevel::Shown"));
        Assert.True(LevelInterfaceManager.Instance.LevelCompletedMenu.activeSelf);
        Play.NoExceptions();
    }

    [Fact]
    public void NextFliesThroughTheTunnelIntoLevelTwo()
    {
        SceneBuilder scene = Play.Start();
        // Gravity is saved now so the test can show it is the same after the tunnel.
        Vector3 gravity = Physics.gravity;
        scene.Tap("Play");
        Engine.Run(12f);
        LevelEndSegment end = scene.Run.GetEndSegment();
        // These counters are attached after the finish, so they count only entries made during
        // level 2.
        int coinEntered = 0, runEntered = 0;
        scene.Coin.EnteringSegment += (sender, args) => coinEntered++;
        scene.Run.EnteringSegment += (sender, args) => runEntered++;

        Assert.True(scene.Tap("Next"));
        // Next moves the end segment's End to the origin.
        Assert.Equal(Vector3.zero, end.End.position);
        Engine.Run(1.5f);
        Assert.True(LevelCamaraManager.Instance.tunnelCam.gameObject.activeSelf);
        Engine.Run(6.5f);

        LevelLayoutManager layout = scene.Run.GetComponent<LevelLayoutManager>();
        Assert.Equal("ContinueStart", layout.Layout[0].name);
        Assert.False(LevelInterfaceManager.Instance.StartRunMenu.activeSelf);
        // After the tunnel, gravity, forward speed and time scale are back to normal.
        Assert.Equal(gravity, Physics.gravity);
        Assert.Equal(scene.Coin.OriginalForwardSpeed, scene.Coin.CoinForwardSpeed);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("关卡 2", scene.Show());
        Assert.True(coinEntered > 0);
        // The coin and the run report the same number of segment entries.
        Assert.Equal(coinEntered, runEntered);
        Assert.True(scene.Coin.alive);
        Play.NoExceptions();
    }
}
