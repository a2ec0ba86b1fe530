/*
 * Scatters randomly chosen prefab instances under this object, each with a random scale and a
 * position inside a box sized by Bounds' local scale and centred on this object. Each placement
 * attempt tries up to Tries candidate poses and keeps the first that no placed Thing reports
 * within ThingBoundSize. Kept instances go into ThingList, which Clear destroys and empties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Disperser : MonoBehaviour
{
    public Transform Bounds;
    public List<GameObject> ThingPrefabList = new List<GameObject>();
    public List<Thing> ThingList = new List<Thing>();
    public Vector3 ThingBoundSize = new Vector3(5, 5, 5);
    public int Tries = 20;
    public int MaxThings = 100;
    public Vector3 RandomSizer = new Vector3(.25f, .25f, .25f);

    bool Generated;


    public void Generate()
    {
        Generated = true;
        // A pass can fail and destroy its instance, so fewer than MaxThings objects may remain.
        for (int i = 0; i < MaxThings; i++)
            AddThing();
    }

    public void Clear()
    {
        foreach (var thing in ThingList)
        {
            // Entries destroyed elsewhere compare equal to null in Unity and are skipped.
            if (thing != null)
            {
                DestroyImmediate(thing.gameObject);
            }
        }
        ThingList.Clear();
    }

    void AddThing()
    {
        int index = UnityEngine.Random.Range(0, ThingPrefabList.Count);
        var thing = Utils.SpawnObject(ThingPrefabList[index], this.transform, true).GetComponent<Thing>();

        Vector3 newScaler;
        Vector3 newPosition;

        for (int i = 0; i < Tries; i++)
        {
            newScaler = Vector3.one + Utils.RandomModVector(RandomSizer);
            float x = 0;
            // The range keeps the scaled thing inside the box: box x 10, thing x 2, scale 1 gives
            // offsets -4 to 4; a thing as wide as the box stays centred.
            if (Bounds.localScale.x > thing.Bounds.localScale.x * newScaler.x)
            {
                x = new FloatRange(-Bounds.localScale.x * .5f + thing.Bounds.localScale.x * .5f * newScaler.x, Bounds.localScale.x * .5f - thing.Bounds.localScale.x * .5f * newScaler.x).Random;
            }

            float y = 0;
            if (Bounds.localScale.y > thing.Bounds.localScale.y * newScaler.y)
            {
                y = new FloatRange(-Bounds.localScale.y * .5f + thing.Bounds.localScale.y * .5f * newScaler.y, Bounds.localScale.y * .5f - thing.Bounds.localScale.y * .5f * newScaler.y).Random;
            }

            float z = 0;
            if (Bounds.localScale.z > thing.Bounds.localScale.z * newScaler.z)
            {
                z = new FloatRange(-Bounds.localScale.z * .5f + thing.Bounds.localScale.z * .5f * newScaler.z, Bounds.localScale.z * .5f - thing.Bounds.localScale.z * .5f * newScaler.z).Random;
            }

            newPosition = this.transform.position + new Vector3(x, y, z);


            thing.transform.localScale = newScaler;
            thing.transform.position = newPosition;

            if (!IsPosInBounds(thing))
            {
                ThingList.Add(thing);
                thing.transform.position = newPosition;
                return;
            }
        }

        // With no candidate accepted, the instance is removed rather than left unplaced.
        DestroyImmediate(thing.gameObject);
    }

    public bool IsPosInBounds(Thing newThing)
    {
        foreach (var thing in ThingList)
        {
            // True rejects the candidate.
            if (thing.IsThingInBounds(newThing, ThingBoundSize))
            {
                return true;
            }
        }
        return false;
    }
}
