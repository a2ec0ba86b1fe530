/*
 * Checks the back key, the pause, settings and no-internet screens, sound and haptics, and the
 * safe area and quit paths on a scene built by Play.Start. The asserts look at which screens are
 * active, the time scale, the state of the audio sources, saved PlayerPrefs and lines in the log.
 * Platform, screen size and application pause are set through Engine to reach the branches that
 * depend on the device.
 */
using CoinRush.Components;
using HyperCasual.PsdkSupport;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PauseTests
{
    private static void Back()
    {
        // The frame after the key press lets the key be handled before the caller checks anything.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
    }

    [Fact]
    public void BackKeyAsksToExitOnTheStartMenuAndPausesAndResumesTheRun()
    {
        SceneBuilder scene = Play.Start();
        LevelInterfaceManager screens = LevelInterfaceManager.Instance;
        AudioSource sfx = SoundManager.Instance.sfxSource;

        // On the start menu the back key exits the application instead of pausing.
        Back();
        Assert.True(Play.Logged("ASCSDKInterface::Exiting"));
        Assert.True(Engine.HasQuit);

        scene.Tap("Play");
        Engine.Run(1f);
        Back();
        // Pausing during a run stops time and the sound effects along with showing the pause HUD.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(screens.PauseHud.activeSelf);
        Assert.False(sfx.isPlaying);

        // Back over settings closes only the settings.
        scene.Tap("Settings");
        Back();
        Assert.True(screens.PauseHud.activeSelf && !screens.SettingsMenu.activeSelf);
        // A second back press, now on the pause HUD, resumes: time scale returns to 1 and sfx
        // plays again.
        Back();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(screens.LevelHud.activeSelf && !screens.PauseHud.activeSelf);
        Assert.True(sfx.isPlaying);

        Button pause = screens.LevelHud.GetComponent<EnableCanvasGroup>().button;
        scene.Tap("Pause");
        // The button is made non-interactable while paused, so Resume must make it interactable
        // again.
        pause.interactable = false;
        scene.Tap("Resume");
        Assert.True(pause.interactable && screens.LevelHud.activeSelf);

        // An application pause opens the pause HUD, and a retried interstitial leaves the game on
        // it as well.
        Engine.PauseApplication(true);
        Assert.True(screens.PauseHud.activeSelf);
        scene.Tap("Resume");
        Singleton<PSDKWrapper>.Instance.ShowInterstitialRetry();
        Assert.True(screens.PauseHud.activeSelf);
        scene.Tap("Resume");

        // After the finish line neither the pause button nor back pauses.
        for (int frame = 0; frame < 1200 && !scene.Run.IsPauseBlocked(); frame++)
            Engine.Frame();
        Assert.True(scene.Run.IsPauseBlocked());
        scene.Tap("Pause");
        Back();
        Assert.False(screens.PauseHud.activeSelf);
        Play.NoExceptions();
    }

    [Fact]
    public void SettingsToggleSoundAndHapticsAndOpenAsSaved()
    {
        SceneBuilder scene = Play.Start();
        SoundManager sound = SoundManager.Instance;
        var settings = LevelInterfaceManager.Instance.SettingsMenu.GetComponent<SettingsScreen>();

        scene.Tap("Settings");
        // On the default platform the haptics button is hidden; on Android 30 it appears.
        Assert.False(settings.hapticsButton.gameObject.activeSelf);
        scene.Tap("Sound");
        // One tap mutes all three sources and saves 0 under is_sound_enabled.
        Assert.True(sound.sfxSource.mute && sound.additionalSfxSource.mute && sound.overlappingSfxSource.mute);
        Assert.Equal(0, PlayerPrefs.GetInt("is_sound_enabled"));
        scene.Tap("Close");
        Assert.False(settings.gameObject.activeSelf);

        Engine.SetPlatform(RuntimePlatform.Android, 30);
        // With both prefs at 0, the reopened screen shows both toggles off, as saved.
        PlayerPrefs.SetInt("is_haptics_enabled", 0);
        scene.Tap("Settings");
        Assert.True(settings.hapticsButton.gameObject.activeSelf);
        Assert.False(settings.hapticsButton.isOn || settings.soundsButton.isOn);

        scene.Tap("Haptics");
        scene.Tap("Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("is_haptics_enabled"));
        Assert.False(sound.sfxSource.mute || sound.additionalSfxSource.mute || sound.overlappingSfxSource.mute);
        Assert.Equal(1, PlayerPrefs.GetInt("is_sound_enabled"));
        Play.NoExceptions();
    }

    [Fact]
    public void SoundsPlayOnTheirSourcesAndVibrateOnlyWhenEnabledAndSupported()
    {
        SceneBuilder scene = Play.Start();
        SoundManager sound = SoundManager.Instance;
        // Before a vibration-capable platform is set, vibration logs nothing.
        sound.PlayVibration(HapticTypes.Success);
        Assert.False(Play.Logged("Haptic::"));

        // A device with vibration, as if it had been there from the start.
        Engine.SetPlatform(RuntimePlatform.Android, 30);
        // Awake is run again so the manager reads the Android platform.
        sound.Awake();
        scene.Tap("Play");
        Engine.Run(1f);
        Assert.True(sound.sfxSource.isPlaying && sound.sfxSource.loop);
        Assert.Equal("CoinRoll", sound.sfxSource.clip.name);

        sound.PlayVibration(HapticTypes.Failure);
        Assert.True(Play.Logged("Haptic::Failure"));

        sound.PlaySound("Jump");
        sound.PlayOverlappingSound("Confetti");
        // After PlaySound, sfxSource plays at volume 0.5.
        Assert.Equal(0.5f, sound.sfxSource.volume);
        // Pausing stops the overlapping source as well, and unpausing resumes both.
        sound.PauseSoundEffects();
        Assert.False(sound.overlappingSfxSource.isPlaying);
        sound.UnPauseSoundEffects();
        Assert.True(sound.sfxSource.isPlaying && sound.overlappingSfxSource.isPlaying);

        sound.DisableHaptics();
        sound.PlayVibration(HapticTypes.Success);
        // DisableHaptics stops vibration even on a supported device.
        Assert.False(Play.Logged("Haptic::Success"));
        Play.NoExceptions();
    }

    [Fact]
    public void NoInternetPopupShowsAndBackClosesIt()
    {
        Play.Start();
        LevelInterfaceManager screens = LevelInterfaceManager.Instance;
        GameObject panel = Object.FindObjectOfType<NoInternetHUD>().Panel;

        screens.ShowNoInternetConnectionMessage();
        Assert.True(panel.activeSelf && screens.ArePopupsOpen());

        Back();
        // Back closes the popup and does not quit the application.
        Assert.False(panel.activeSelf || screens.ArePopupsOpen());
        Assert.False(Play.Logged("Application::Quit"));
        Play.NoExceptions();
    }

    [Fact]
    public void SafeAreaFramerateOpenUrlAndQuit()
    {
        Engine.Echo = false;
        SceneBuilder scene = SceneBuilder.Build();
        // A 2436 high screen whose safe area runs from y 102 for 2256, so its top is at 2358.
        Engine.SetScreen(1125, 2436, new Rect(0, 102, 1125, 2256));
        Engine.Run(0.1f);
        LevelInterfaceManager screens = LevelInterfaceManager.Instance;

        var safeArea = (RectTransform)screens.StartRunMenu.GetComponentInChildren<IphoneCanvasFixer>().transform;
        // Anchors are the safe area over the screen height: min y 102/2436 and max y 2358/2436,
        // with x spanning 0 to 1.
        Assert.Equal(new Vector2(0f, 102f / 2436f), safeArea.anchorMin);
        Assert.Equal(new Vector2(1f, 2358f / 2436f), safeArea.anchorMax);
        Assert.Equal(60, Application.targetFrameRate);

        scene.Tap("Settings");
        scene.Tap("Privacy");
        // The Privacy button opens its address through Application.OpenURL.
        Assert.True(Play.Logged("Application::OpenURL::https://example.com/privacy"));

        screens.QuitHud.SetActive(true);
        scene.Tap("Quit");
        Assert.True(Engine.HasQuit);
        Play.NoExceptions();
    }
}
