/*
 * Pairs a lookup name with a clip and its volume, defaulting to 1.
 */
using UnityEngine;

[System.Serializable]
public class SoundFile
{
    public string soundName;
    public AudioClip audioClip;
    public float volume = 1.0f;
}
