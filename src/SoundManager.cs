/*
 * Singleton that owns the game's audio sources and the sound, music and haptics toggles. On Awake
 * it seeds the sound and haptics PlayerPrefs keys with 1 when they are absent, loads the toggles
 * and checks device haptic support once. Clips and volumes are looked up by name in soundsList.
 * One-shot and looping effects share sfxSource, while the additional and overlapping sources let
 * other sounds play without cutting it off. The sound toggle mutes the three effect sources and is
 * saved to PlayerPrefs; the music toggle only mutes musicSource and is not saved.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;
using System;

public class SoundManager : SingletonLoad<SoundManager>
{
    [Header("Audio Sources")]
    public AudioSource musicSource;
    public AudioSource sfxSource;
    public AudioSource additionalSfxSource;
    public AudioSource overlappingSfxSource;

    /// <summary>
    /// Stored as 0/1 ints to match the PlayerPrefs values they are loaded from; only 1 counts as
    /// enabled.
    /// </summary>
    private int isMusicEnabled;
    private int isSoundEnabled;
    private int isHapticsEnabled;
    private int isVibrateEnabled;

    private bool isVibrationSupported;

    [Header("Audio Pitch Range")]
    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;

    private AudioSource[] audioSources;
    public SoundEffectsList soundsList;

    public override void Init()
    {
    }

    /// <summary>
    /// Initialize calls base.Awake first, so the singleton setup runs before the preference keys
    /// are seeded and read.
    /// </summary>
    public override void Awake()
    {
      
        Initialize();
    }

    public AudioSource GetAudioSource() { return sfxSource; }

    private void Initialize()
    {
        base.Awake();
        // Seeding the keys before LoadInitInfo means its GetInt calls, which pass no default, read
        // 1 on a first launch instead of 0.
        if (!PlayerPrefs.HasKey("is_sound_enabled"))
        {
            PlayerPrefs.SetInt("is_sound_enabled", 1);
        }
        if (!PlayerPrefs.HasKey("is_haptics_enabled"))
        {
            PlayerPrefs.SetInt("is_haptics_enabled", 1);
        }

        LoadInitInfo();
        // Support is cached once here, so PlayVibration does not query the platform on every call.
        isVibrationSupported = IsVibrationSupported();
    }

    public void PlayVibration(HapticTypes hapticType)
    {
        // Both conditions must hold: haptics enabled in PlayerPrefs, read again on each call, and
        // support detected at startup.
        if (GetIsHapticsEnabled() && isVibrationSupported)
        {
            MMVibrationManager.Haptic(hapticType);
        }
    }

    public bool IsVibrationSupported()
    {
        // Stays false on any platform the library reports as neither Android nor iOS.
        bool vibrationSupported = false;

        // Check if the platform supports haptic feedback
        if (MMVibrationManager.Android())
        {
            // For Android, check if the device is Android 8.0 (API level 26) or higher
            if (MMVibrationManager.AndroidSDKVersion() >= 26)
            {
                vibrationSupported = true;
                Debug.Log("Haptics supported on Android (26+).");
            }
        }
        else if (MMVibrationManager.iOS())
        {
            if (MMVibrationManager.HapticsSupported())
            {
                vibrationSupported = true;
                Debug.Log("Haptics supported on iOS.");
            }
        }

        return vibrationSupported;
    }

    private void LoadInitInfo()
    {
        // Music and vibrate are read through TTPlayerPrefs with a default argument of 0, while
        // sound and haptics use the seeded PlayerPrefs keys.
        isMusicEnabled = TTPlayerPrefs.GetInt("musicEnabled", 0);
        isSoundEnabled = PlayerPrefs.GetInt("is_sound_enabled");
        isHapticsEnabled = PlayerPrefs.GetInt("is_haptics_enabled");
        isVibrateEnabled = TTPlayerPrefs.GetInt("vibrateEnabled", 0);

        // Applying a saved off state here mutes all three effect sources at startup.
        if (!GetIsSoundEnabled())
        {
            DisableSounds();
        }
    }

    #region For short duration sounds
    /// <summary>
    /// Each call replaces whatever clip sfxSource is playing, because the chosen source is always
    /// sfxSource; the volume comes from soundsList for each sound.
    /// </summary>
    public void PlaySound(string name)
    {
        AudioSource audioSourceToUse = GetAudioSourceForConflictingSound(name);
        audioSourceToUse.loop = false;
        audioSourceToUse.clip = soundsList.GetAudioClip(name);
        audioSourceToUse.volume = soundsList.GetVolumeValue(name);
        audioSourceToUse.Play();
    }

    /// <summary>
    /// Uses a fixed volume of 0.8 instead of the per-sound volume, and leaves loop on until
    /// StopSound or PlaySound turns it off.
    /// </summary>
    public void PlayLoopSound(string name)
    {
        sfxSource.clip = soundsList.GetAudioClip(name);
        sfxSource.loop = true;
        sfxSource.volume = 0.8f;
        sfxSource.Play();
    }

    /// <summary>
    /// Stops sfxSource whatever it is playing; the name only changes which clip is assigned before
    /// stopping.
    /// </summary>
    public void StopSound(string name)
    {
        sfxSource.clip = soundsList.GetAudioClip(name);
        sfxSource.loop = false;
        sfxSource.Stop();

    }

    public void SetSourcePitch(float value)
    {
        sfxSource.pitch = value;
    }

    private AudioSource GetAudioSourceForConflictingSound(string name)
    {
        return sfxSource;
    }

    /// <summary>
    /// Neither volume nor loop is set on additionalSfxSource, so both keep their last values.
    /// </summary>
    public void PlayRandomSound(string name, int randomRangeMax)
    {
        additionalSfxSource.clip = soundsList.GetRandomAudioClip(name, randomRangeMax);
        additionalSfxSource.Play();
    }

    // Plays on a different channel than the regular channel
    // Useful for sounds that can interrupt each other or could fade out if they play on the same channel
    public void PlayConflictingSound(string name)
    {
        additionalSfxSource.clip = soundsList.GetAudioClip(name);
        additionalSfxSource.Play();
    }
    #endregion

    /// <summary>
    /// Controls for background music
    /// </summary>
    public void ResumeBackgroundMusic()
    {
        isMusicEnabled = 1;
        musicSource.mute = false;
    }

    public void StopBackgroundMusic()
    {
        isMusicEnabled = 0;
        musicSource.mute = true;
    }

    public void EnableSounds()
    {
        isSoundEnabled = 1;
        PlayerPrefs.SetInt("is_sound_enabled", isSoundEnabled);
        sfxSource.mute = false;
        additionalSfxSource.mute = false;
        overlappingSfxSource.mute = false;
    }
    public void DisableSounds()
    {
        isSoundEnabled = 0;
        PlayerPrefs.SetInt("is_sound_enabled", isSoundEnabled);
        sfxSource.mute = true;
        additionalSfxSource.mute = true;
        overlappingSfxSource.mute = true;
    }

    /// <summary>
    /// Only PlayerPrefs changes here; GetIsHapticsEnabled reads it again, so the cached field does
    /// not need updating.
    /// </summary>
    public void DisableHaptics()
    {
        PlayerPrefs.SetInt("is_haptics_enabled", 0);
    }
    public void EnableHaptics()
    {
        PlayerPrefs.SetInt("is_haptics_enabled", 1);
    }
    public void EnableVibrate()
    {
        isVibrateEnabled = 1;
    }
    public void DisableVibrate()
    {
        isVibrateEnabled = 0;
    }

    public void PlayOverlappingSound(string name)
    {
        overlappingSfxSource.clip = soundsList.GetAudioClip(name);
        overlappingSfxSource.Play();
    }


    public bool GetIsSoundEnabled() { return isSoundEnabled == 1; }

    public bool GetIsHapticsEnabled()
    {
        isHapticsEnabled = PlayerPrefs.GetInt("is_haptics_enabled");
        return isHapticsEnabled == 1;
    }

    public bool GetIsMusicEnabled() { return isMusicEnabled == 1; }


    /// <summary>
    /// True only for a height-to-width ratio strictly between 2.1 and 2.2, so 2436 by 1125 (about
    /// 2.165) passes and any landscape size fails.
    /// </summary>
    public bool IsiPhoneXGeneration()
    {
        float multi = (float)Screen.height / (float)Screen.width;
        if (multi > 2.1 && multi < 2.2)
        {
            return true;
        }
        return false;
    }

    public void RandomizeSfx(params AudioClip[] clips)
    {
        // The int overload of Random.Range excludes its maximum, so every index is valid; an empty
        // array gives index 0 and indexing it throws.
        int randomIndex = UnityEngine.Random.Range(0, clips.Length);
        float randomPitch = UnityEngine.Random.Range(lowPitchRange, highPitchRange);

        // The random pitch stays on sfxSource for later sounds until SetSourcePitch or another
        // call here changes it.
        sfxSource.pitch = randomPitch;
        sfxSource.clip = clips[randomIndex];
        sfxSource.Play();
    }

    /// <summary>
    /// The null checks let pausing work when some sources are not assigned in the inspector.
    /// </summary>
    public void PauseSoundEffects()
    {
        if (musicSource != null)
        {
            musicSource.Pause();
        }
        if (sfxSource != null)
        {
            sfxSource.Pause();
        }
        if (additionalSfxSource != null)
        {
            additionalSfxSource.Pause();
        }
        if (overlappingSfxSource != null)
        {
            overlappingSfxSource.Pause();
        }
    }

    public void UnPauseSoundEffects()
    {
        if (musicSource != null)
        {
            musicSource.UnPause();
        }
        if (sfxSource != null)
        {
            sfxSource.UnPause();
        }
        if (additionalSfxSource != null)
        {
            additionalSfxSource.UnPause();
        }
        if (overlappingSfxSource != null)
        {
            overlappingSfxSource.UnPause();
        }
    }
}
