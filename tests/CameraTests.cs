/*
 * Camera tests build the scene with SceneBuilder, drive it by tapping named buttons and advancing
 * the Engine clock, then check the shared singletons LevelCamaraManager.Instance and
 * CameraController.Instance. They cover the saved camera rig and its toggle, the rigs following
 * the coin, the hit shake fading out, the hand-over from the enter-tunnel camera to the tunnel
 * camera, and the debug camera-setup nodes. Every test ends with Play.NoExceptions, so an
 * exception logged anywhere in the run also fails it.
 */
using Cinemachine;
using CoinRush.Components;
using CoinRush.Components.UIComponents.DebugUI;
using CoinRush.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CameraTests
{
    [Fact]
    public void TheSavedRigIsActiveAndTheToggleCyclesAndSavesIt()
    {
        Engine.Echo = false;
        SceneBuilder scene = SceneBuilder.Build();
        // The pref is set after Build but before the first Run, because the game reads it when it
        // initializes on that first run.
        GamePrefs.SetLevelCamera(1);
        Engine.Run(0.1f);
        LevelCamaraManager cameras = LevelCamaraManager.Instance;

        Assert.True(cameras.Targets[1].activeSelf && !cameras.Targets[0].activeSelf);
        // The active rig's CameraController is expected to become the static Instance, so later
        // shake and follow calls reach that rig.
        Assert.Same(cameras.Targets[1].GetComponent<CameraController>(), CameraController.Instance);

        // Starting from rig 1, one tap must land on rig 0, save 0 back to GamePrefs and relabel
        // the toggle's Text as "Rig Close".
        scene.Tap("CameraToggle");
        Assert.True(cameras.Targets[0].activeSelf && !cameras.Targets[1].activeSelf);
        Assert.Same(cameras.Targets[0].GetComponent<CameraController>(), CameraController.Instance);
        Assert.Equal(0, GamePrefs.GetLevelCamera());
        Assert.Equal("Rig Close", Object.FindObjectOfType<CameraToggle>().GetComponentInChildren<Text>().text);
        Play.NoExceptions();
    }

    [Fact]
    public void CamerasFollowTheCoinFromTheirSavedPoseAndDropItOnFalling()
    {
        SceneBuilder scene = Play.Start();
        LevelCamaraManager cameras = LevelCamaraManager.Instance;
        GameObject rig = cameras.Targets[0];
        GameObject follow = cameras.playerFollowCam.gameObject;
        Vector3 saved = rig.transform.position;
        // The rig and the follow camera are both moved to (9, 9, 9) and the follow camera is
        // switched off, so the asserts after Play prove that the game puts both back at the rig's
        // saved pose and turns the follow camera on again.
        rig.transform.position = follow.transform.position = new Vector3(9f, 9f, 9f);
        follow.SetActive(false);

        scene.Tap("Play");
        Engine.Run(2f);
        // The rig's virtual camera and the tunnel camera must both follow and look at the coin's
        // FollowTarget, not the coin's own transform.
        foreach (CinemachineVirtualCamera camera in new[] { rig.GetComponent<CinemachineVirtualCamera>(), cameras.tunnelCam })
            Assert.True(camera.Follow == scene.Coin.FollowTarget && camera.LookAt == scene.Coin.FollowTarget);
        Assert.Equal(saved, rig.transform.position);
        Assert.True(Play.Logged("Coin::Entering Segment"));
        Assert.True(follow.activeSelf);
        Assert.Equal(saved, follow.transform.position);

        // Free falling must clear the rig's Follow and the tunnel camera's LookAt. An obstacle
        // death, by contrast, keeps LookAt (see FailTests).
        scene.Coin.SetFreeFalling();
        Assert.True(rig.GetComponent<CinemachineVirtualCamera>().Follow == null && cameras.tunnelCam.LookAt == null);
        Play.NoExceptions();
    }

    [Fact]
    public void AnObstacleHitShakesTheCameraFadingToZero()
    {
        SceneBuilder scene = Play.Start();
        scene.Tap("Play");
        Engine.Run(1f);
        CinemachineBasicMultiChannelPerlin noise = CameraController.Instance.noise;
        // A fresh run starts with no shake, so any amplitude measured after the hit comes from the
        // hit.
        Assert.Equal(0f, noise.m_AmplitudeGain);

        // Factor 1 over 2 seconds: half a second in, three quarters are left.
        scene.Coin.HitObstacle(new GameObject("Block"));
        Engine.Run(0.5f);
        // The 0.73..0.77 window leaves room for frame steps around the ideal 0.75. The frequency
        // gain stays six times the amplitude, compared to 3 decimals: 0.75 amplitude gives 4.5.
        Assert.InRange(noise.m_AmplitudeGain, 0.73f, 0.77f);
        Assert.Equal(noise.m_AmplitudeGain * 6f, noise.m_FrequencyGain, 3);

        // 0.5 + 1.6 = 2.1 s is past the 2 s fade, so both gains must be exactly zero and not a
        // small remainder.
        Engine.Run(1.6f);
        Assert.Equal(0f, noise.m_AmplitudeGain);
        Assert.Equal(0f, noise.m_FrequencyGain);
        Play.NoExceptions();
    }

    [Fact]
    public void NextLevelShowsTheEnterTunnelCameraThenTheTunnelCamera()
    {
        SceneBuilder scene = Play.Start();
        LevelCamaraManager cameras = LevelCamaraManager.Instance;
        scene.Tap("Play");
        // 12 s is long enough for level 1 to finish. Tap returns false when no button of that name
        // can be tapped, so asserting it checks that Next is shown.
        Engine.Run(12f);

        Assert.True(scene.Tap("Next"));
        Engine.Run(0.5f);
        Assert.True(cameras.enterTunnelCam.gameObject.activeSelf && !cameras.tunnelCam.gameObject.activeSelf);
        // Half a second after Next, the enter-tunnel holder must sit on the end segment's
        // EndTunnelEntryCamStart. A further 0.6 s (1.1 s in all) hands over to the tunnel camera
        // alone.
        Assert.Equal(scene.Run.GetEndSegment().EndTunnelEntryCamStart.position, cameras.enterTunnelCamHolder.position);

        Engine.Run(0.6f);
        Assert.True(cameras.tunnelCam.gameObject.activeSelf);
        Assert.False(cameras.enterTunnelCam.gameObject.activeSelf || cameras.playerFollowCam.gameObject.activeSelf);

        // StopFollowingPlayer turns the tunnel camera off. StartFollowingPlayer then turns on only
        // the follow camera and does not bring the tunnel camera back.
        cameras.StopFollowingPlayer();
        Assert.False(cameras.tunnelCam.gameObject.activeSelf);
        cameras.StartFollowingPlayer();
        Assert.True(cameras.playerFollowCam.gameObject.activeSelf && !cameras.tunnelCam.gameObject.activeSelf);
        Play.NoExceptions();
    }

    [Fact]
    public void CameraSetupShowsDuringRunsAndItsButtonsPickOneNode()
    {
        SceneBuilder scene = Play.Start();
        scene.Tap("CameraSetup");
        // The setup flag is static and can be set on the start menu, before any run exists.
        Assert.True(ActivateCameraSetupButtons.Active);
        scene.Tap("Play");
        Engine.Run(1f);
        // The camera nodes are read only after a second of play, on the run's LevelDebugManager.
        GameObject node0 = scene.Run.GetComponent<LevelDebugManager>().CameraNodes[0];
        GameObject node1 = scene.Run.GetComponent<LevelDebugManager>().CameraNodes[1];

        scene.Tap("Node 1");
        // Each node button leaves exactly one node active, whichever node was active before.
        Assert.True(node1.activeSelf && !node0.activeSelf);
        scene.Tap("Node 0");
        Assert.True(node0.activeSelf && !node1.activeSelf);

        // The run's end hides the setup and shows the debug menu, whose button turns it off.
        scene.Coin.HitObstacle(new GameObject("Block"));
        Engine.Run(3f);
        // Tap returning false shows that the node buttons are gone after the run ends.
        Assert.False(scene.Tap("Node 0"));
        scene.Tap("CameraSetup");
        Assert.False(ActivateCameraSetupButtons.Active);
        Play.NoExceptions();
    }
}
