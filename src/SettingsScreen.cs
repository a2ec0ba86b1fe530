/*
 * Defines sound-name constants, three of them grouped as celebration sounds, and a settings screen
 * whose sound and haptics toggles follow SoundManager state. On enable, any toggle that is on
 * while its setting is disabled is switched off, and the haptics toggle is hidden when vibration
 * isn't supported. Each click flips the toggle and enables or disables the matching setting.
 */
using UnityEngine;

public static class Sound
{
    public const string Popup = "Popup";
    public const string FreezeCounter = "FreezeCounter";
    public const string MilestoneDone = "MilestoneDone";
    public const string Amazing = "Amazing";
    public const string WellDone = "WellDone";
    public const string Awesome = "Awesome";
    public const string GameOver = "GameOver";
    public const string ButtonTap = "ButtonTap";
    public const string CoinRoll = "CoinRoll";
    public const string Death = "Death";
    public const string LevelFinished = "LevelFinished";
    public const string PowerUpBomb = "PowerUpBomb";
    public const string PowerUpDouble = "PowerUpDouble";

    public static string[] celebrationSounds = new string[]
    {
        WellDone,
        Amazing,
        Awesome
    };
}
public class SettingsScreen : MonoBehaviour {

    public ToggleButton soundsButton;
    public ToggleButton hapticsButton;

    private void OnEnable()
    {
        // This only switches a toggle off; a toggle that is off while its setting is enabled is
        // left unchanged.
        if (!SoundManager.Instance.GetIsSoundEnabled() && soundsButton.isOn)
        {
            soundsButton.Toggle();
        }
        
        hapticsButton.gameObject.SetActive(SoundManager.Instance.IsVibrationSupported());

        if (!SoundManager.Instance.GetIsHapticsEnabled() && hapticsButton.isOn)
        {
            hapticsButton.Toggle();
        }
    }

    public void OnHapticButtonClicked()
    {
        ToggleHaptics();
    }

    public void OnSoundButtonClicked()
    {
        ToggleSounds();
    }

    private void ToggleSounds()
    {
        // isOn is read before Toggle, so the setting follows the toggle's new state: a toggle that
        // was on turns off and sounds are disabled.
        if(soundsButton.isOn)
        { 
            soundsButton.Toggle();
            SoundManager.Instance.DisableSounds();
        }
        else
        { 
            soundsButton.Toggle();
            SoundManager.Instance.EnableSounds();
        }
    }

    private void ToggleHaptics()
    {
        if (hapticsButton.isOn)
        {
            hapticsButton.Toggle();
            SoundManager.Instance.DisableHaptics();
        }
        else
        {
            hapticsButton.Toggle();
            SoundManager.Instance.EnableHaptics();
        }
    }
}
