/*
 * Fail tests end runs in two ways: by rolling into level 2's centre block (set up through the
 * debug segment buttons) or by steering off the track's edge. They then follow what comes after:
 * hit effects, death timers, the camera targets, the analytics-style log lines, the revive screen
 * and its paid and free revives, retry, and skipping a level. The three private helpers at the end
 * put the scene into these states, and each test still checks Play.NoExceptions.
 */
using System.Linq;
using Cinemachine;
using CoinRush.Components;
using CoinRush.Components.GameComponents;
using CoinRush.Data;
using UnityEngine;
using Xunit;

public class FailTests
{
    [Fact]
    public void HittingAnObstacleShakesSpawnsParticlesTurnsTheTailSolidAndDiesAfterTimeUntilDeath()
    {
        SceneBuilder scene = StartAtLevelTwo();
        RollIntoTheCenterBlock(scene);

        // The hit must log the particle instantiation, play a clip whose name starts with
        // HitObstacle, and switch on the colliders of both tail ghosts.
        Assert.True(Play.Logged("Instantiating::HitParticles"));
        Assert.StartsWith("HitObstacle", SingletonLoad<SoundManager>.Instance.additionalSfxSource.clip.name);
        Assert.Equal(2, Object.FindObjectsOfType<CoinTail>().Count(tail => tail.coinTailBody.GetComponent<Collider>().enabled));
        // One more frame passes before the shake shows on the noise amplitude.
        Engine.Frame();
        Assert.True(CameraController.Instance.noise.m_AmplitudeGain > 0f);

        // 0.05 s before TimeUntilDeath no fall is logged; 0.05 s after it, the failure is reported
        // with the block's name.
        Engine.Run(scene.Coin.TimeUntilDeath - 0.05f);
        Assert.False(Play.Logged("Coin::Fall"));
        Engine.Run(0.1f);
        Assert.True(Play.Logged("obstacleName=Block"));
        // After an obstacle death every rig still looks at the coin, unlike the free fall below,
        // which clears Follow.
        Assert.All(LevelCamaraManager.Instance.Targets, rig => Assert.Equal(scene.Coin.FollowTarget, rig.GetComponent<CinemachineVirtualCamera>().LookAt));
        Play.NoExceptions();
    }

    [Fact]
    public void SteeringOffTheTrackFallsAfterTimeWithNoGroundMaxAndTheCamerasDropTheCoin()
    {
        SceneBuilder scene = Play.Start();
        var fall = scene.Coin.GetComponent<FallDetector>();
        SteerRight(scene);

        // Frames advance until a downward ray finds nothing under the coin. The loop stops after
        // 300 frames so that a coin which never leaves the track cannot hang the test.
        for (int frame = 0; frame < 300 && Physics.Raycast(scene.Coin.transform.position, Vector3.down, out RaycastHit _); frame++)
            Engine.Frame();

        // The no-ground timer is bracketed the same way: alive 0.05 s before TimeWithNoGroundMax,
        // dead 0.05 s after it.
        Engine.Run(fall.TimeWithNoGroundMax - 0.05f);
        Assert.True(scene.Coin.alive);
        Engine.Run(0.1f);

        Assert.False(scene.Coin.alive);
        Assert.True(Play.Logged("Coin::Free Falling"));
        // A fall has no obstacle, so the report carries an empty obstacleName.
        Assert.True(Play.Logged("obstacleName=, "));
        Assert.All(LevelCamaraManager.Instance.Targets, rig => Assert.Null(rig.GetComponent<CinemachineVirtualCamera>().Follow));

        // Failed within four seconds of the start: the run's late connect leaves the stick off.
        Engine.Run(3f);
        Assert.True(LevelInterfaceManager.Instance.LevelFailedMenu.activeSelf);
        Assert.False(Joystick.Instance.Connected);
        Play.NoExceptions();
    }

    [Fact]
    public void AFailedRunReportsWhereItFailedThenOffersARevivePastThirtyPercentAndBackRetriesTheLevel()
    {
        SceneBuilder scene = StartAtLevelTwo();
        RollIntoTheCenterBlock(scene);
        Engine.Run(scene.Coin.TimeUntilDeath + 1.5f);

        // Center is segmentNumber 3 because it is the third segment in NewStart, Zigzag, Center.
        Assert.True(Play.Logged("segmentName=Center, lastSegmentName=Zigzag, segmentNumber=3, obstacleName=Block"));
        Assert.False(LevelInterfaceManager.Instance.LevelReviveHud.activeSelf);
        Engine.Run(0.3f);
        Assert.True(LevelInterfaceManager.Instance.LevelReviveHud.activeSelf);

        // Back times the revive out, which fails the run (75% on the failed menu), and retries the level at once.
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(1f);

        GameObject percentage = LevelInterfaceManager.Instance.LevelFailedMenu.GetComponent<PercentageCompletedDisplay>().Display;
        Assert.Equal("75%", percentage.GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.True(Play.Logged("RunManager::Retrying Last Run"));
        // Show returns a text dump of the scene's state, searched here for the current screen and
        // the level number.
        Assert.Contains("screen StartRunMenu", scene.Show());
        Assert.Contains("level: 2", scene.Show());
        Assert.False(LevelInterfaceManager.Instance.LevelReviveHud.activeSelf);
        Play.NoExceptions();
    }

    [Theory]
    [InlineData("Revive", 20)]
    [InlineData("ReviveWithCoins", 70)]
    public void ReviveRebuildsTheLevelFromTheLastSegmentKeepingTheTailAndTheProgress(string button, int balance)
    {
        SceneBuilder scene = StartAtLevelTwo();
        RollIntoTheCenterBlock(scene);
        Engine.Run(scene.Coin.TimeUntilDeath + 1.8f);
        GameObject revive = LevelInterfaceManager.Instance.LevelReviveHud;

        // 1.8 s after death the countdown reads 5 and retry is still hidden.
        Assert.Equal("5", revive.GetComponent<ReviveScreen>().counter.text);
        Assert.False(revive.GetComponent<ReviveScreen>().retryButton.activeSelf);
        // With the balance at 20 the coin revive is tapped, yet the screen stays up. In the 70
        // case that revive leaves 20 behind, so it costs 50.
        Assert.True(scene.Tap("ReviveWithCoins"));
        Assert.True(revive.activeSelf);
        // Two more seconds reveal the retry button.
        Engine.Run(2f);
        Assert.True(revive.GetComponent<ReviveScreen>().retryButton.activeSelf);

        // Tops the balance up from 20 to the case's balance: +0 for the free revive, +50 for the
        // paid one.
        GameCurrencyManager.Instance.Add(balance - 20);
        scene.Tap(button);
        scene.Tap("Play");
        Engine.Run(0.5f);

        var layout = scene.Run.GetComponent<LevelLayoutManager>();
        // The rebuilt level is a Revive segment followed by the segment the coin failed on.
        Assert.Equal(new[] { "Revive", "Center" }, layout.Layout.Select(segment => segment.name));
        Assert.Equal(2, Object.FindObjectOfType<PlayerTailManager>().GetCurrentTailCount());
        float fromCenter = scene.Coin.transform.position.z - layout.Layout[1].transform.position.z;
        // Progress counts 30 m done before Center plus the distance already covered on it, out of
        // 54, to 2 decimals. For example, 1 m past Center's origin gives 31 / 54 ≈ 0.57.
        Assert.Equal((30f + fromCenter) / 54f, scene.Run.currentLevelProgress, 2);
        Assert.Equal(20, GameCurrencyManager.Instance.CurrentAmount);
        // Only the paid revive logs a gameTransaction.
        Assert.Equal(button == "ReviveWithCoins", Play.Logged("gameTransaction"));
        Assert.True(scene.Coin.alive);
        Play.NoExceptions();
    }

    [Fact]
    public void RetryReplaysTheLevelFromItsStartAndSkipSavesTheNextLevel()
    {
        SceneBuilder scene = Play.Start();
        SteerRight(scene);
        Engine.Run(3f);
        // Retry appears once the fall has failed the run, and it logs an interstitial.
        Assert.True(scene.Tap("Retry"));
        Assert.True(Play.Logged("Interstitial::retry"));
        Assert.Contains("screen StartRunMenu", scene.Show());

        scene.Tap("Play");
        Engine.Run(1f);
        Assert.True(Play.Logged("missionStartedType=retry"));
        scene.Tap("Pause");
        Assert.True(scene.Tap("RetryFromPause"));
        // Retrying from pause puts the coin back at the level's start, (0, 0.5, 2), and keeps
        // level index 0.
        Assert.Equal(new Vector3(0f, 0.5f, 2f), scene.Coin.transform.position);
        Assert.Equal(0, GamePrefs.GetCurrentLevel());

        // Level 1 finished, Next, level 2 falls off: the skip starts level 3 afresh behind its start menu.
        scene.Tap("Play");
        Engine.Run(12f);
        scene.Tap("Next");
        Engine.Run(6f);
        Engine.FingerDown(540f, 400f);
        Engine.Frame();
        Engine.FingerMove(700f, 400f);
        Engine.Run(3f);
        Assert.True(scene.Tap("SkipLevel"));
        Engine.Run(1f);
        // Level index 2 is shown as "level: 3"; the saved index is zero-based and the display adds
        // one.
        Assert.Equal(2, GamePrefs.GetCurrentLevel());
        Assert.Contains("screen StartRunMenu", scene.Show());
        Assert.Contains("level: 3", scene.Show());
        Assert.Equal(new Vector3(0f, 0.5f, 2f), scene.Coin.transform.position);
        Play.NoExceptions();
    }

    // Plays, then drags hard right and holds, which steers the coin off the track's edge in a few metres.
    private static void SteerRight(SceneBuilder scene)
    {
        scene.Tap("Play");
        Engine.Run(0.3f);
        // Any finger left down is lifted first, so the drag begins with a fresh press.
        Engine.FingerUp();
        Engine.FingerDown(540f, 400f);
        Engine.Frame();
        // A drag of 160 px to the right, held, steers the coin off the edge.
        Engine.FingerMove(700f, 400f);
        Engine.Frame();
    }

    // Level 2 (prefs are read when the game initializes), laid out NewStart, Zigzag, Center with the debug segment buttons.
    private static SceneBuilder StartAtLevelTwo()
    {
        Engine.Echo = false;
        SceneBuilder scene = SceneBuilder.Build();
        // Index 1 is level 2, and it is set after Build but before the first Run, when prefs are
        // read.
        GamePrefs.SetCurrentLevel(1);
        Engine.Run(0.1f);
        // Zigzag and Center are queued in tap order, and CreateLayout rebuilds the level after the
        // NewStart segment.
        scene.Tap("Zigzag");
        scene.Tap("Center");
        scene.Tap("CreateLayout");
        return scene;
    }

    // Puts the level's coins on the centre line, then rolls straight ahead, gathering them into a tail,
    // past the zigzag, into the centre block at z 42 (75% of the level).
    private static void RollIntoTheCenterBlock(SceneBuilder scene)
    {
        scene.Tap("Play");
        Engine.Run(1f);

        // Scaling by (0, 1, 1) zeroes each coin's x and keeps its y and z, so every coin lies on
        // the line the coin rolls along.
        foreach (CollectableCoin collectable in Object.FindObjectsOfType<CollectableCoin>())
            collectable.transform.position = Vector3.Scale(collectable.transform.position, new Vector3(0f, 1f, 1f));

        // Frames advance until the coin dies, capped at 600 frames so a miss cannot loop forever.
        for (int frame = 0; frame < 600 && scene.Coin.alive; frame++)
            Engine.Frame();
    }
}
