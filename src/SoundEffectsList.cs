/*
 * Holds a list of named sound entries as an editor-made asset and looks up clips and volumes by
 * exact name with a linear scan. A missing name logs an error and returns null, or full volume for
 * the volume lookup.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SoundEffectsList", menuName = "SoundEffectsList", order = 5)]
public class SoundEffectsList : ScriptableObject
{
    public List<SoundFile> soundsList;

    public AudioClip GetAudioClip(string name)
    {
        // The first entry with a matching name wins, so any later duplicate is never reached.
        for (int i = 0; i < soundsList.Count; i++)
        {
            if (soundsList[i].soundName == name)
            {
                return soundsList[i].audioClip;
            }
        }
        Debug.LogError("SoundEffectsList - Audio Effect "+name+" missing!!!");
        return null;
    }

    public AudioClip GetRandomAudioClip(string name, int randomMaxValue)
    {
        // Unity's integer Random.Range excludes the maximum, so randomMaxValue 4 with name "hit"
        // picks "hit1", "hit2" or "hit3".
        int rand = Random.Range(1, randomMaxValue);
        string nameToFind = name + rand.ToString();
        for (int i = 0; i < soundsList.Count; i++)
        {
            if (soundsList[i].soundName == nameToFind)
            {
                return soundsList[i].audioClip;
            }
        }
        Debug.LogError("SoundEffectsList - Audio Effect " + name + " missing!!!");
        return null;
    }

    public float GetVolumeValue( string name)
    {
        for (int i = 0; i < soundsList.Count; i++)
        {
            if (soundsList[i].soundName == name)
            {
                return soundsList[i].volume;
            }
        }
        Debug.LogError("SoundEffectsList - Audio Effect " + name + " missing!!!");
        return 1.0f;
    }
}
