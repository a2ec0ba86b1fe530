/*
 * After activation, records the object's position and rotation every physics step and places
 * followers along that trail, each FollowerDif samples behind the one before it. The trail is
 * capped at (FollowerCount + 1) * FollowerDif entries, dropping the oldest first. Followers are
 * spawned lazily as enough history builds up. Reset and Activate both despawn the followers and
 * clear the trail.
 */
using UnityEngine;
using System.Collections.Generic;

public class Leader : MonoBehaviour
{
    public GameObject FollowerPrefab;

    public int FollowerCount = 10;
    public int FollowerDif = 20;

    public List<Follower> FollowerList = new List<Follower>();
    public List<PosRot> PosRotList = new List<PosRot>();

    private bool initialized;
    int MaxPosRotCount;
    
    private bool active;
    
    private void OnEnable()
    {
        Reset();
    }

    private void Init()
    {
        initialized = true;
    }

    private void FixedUpdate()
    {
        FixedUpdateStep();
    }


    public void Reset()
    {
        if(!initialized)
        {
            Init();
        }

        active = false;
        Utils.DespawnList<Follower>(FollowerList);
        PosRotList.Clear();
        MaxPosRotCount = (FollowerCount + 1) * FollowerDif;
    }

    public void Activate()
    {
        active = true;
        Utils.DespawnList<Follower>(FollowerList);
        PosRotList.Clear();
        MaxPosRotCount = (FollowerCount + 1) * FollowerDif;
    }

   
    public void FixedUpdateStep()
    {
        if (!active) return;

        // PosRot is a class, so Remove matches by reference and drops the oldest entry.
        if (PosRotList.Count >= MaxPosRotCount)
            PosRotList.Remove(PosRotList[0]);

        PosRotList.Add(new PosRot(transform.position, transform.rotation));

        // With FollowerDif 20, 45 samples give floor(45/20) = 2 followers, placed at entries
        // Count-20 and Count-40.
        int DesiredFollowerCount = Mathf.Min(FollowerCount, Mathf.FloorToInt((float)PosRotList.Count / (float)FollowerDif));

        for (int i = 0; i < DesiredFollowerCount; i++)
        {
            if(i == FollowerList.Count)
            {
                FollowerList.Add(Utils.SpawnObject(FollowerPrefab, transform.parent, true).GetComponent<Follower>());
                FollowerList[i].Reset();
            }

            FollowerList[i].SetPosRot(PosRotList[PosRotList.Count - FollowerDif * (i + 1)]);
        }
    }

    private void OnDisable()
    {
        active = false;
    }

   
}
