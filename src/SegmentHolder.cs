/*
 * Builds an endless track by chaining pooled segment prefabs end to end and despawning segments
 * the player has passed. Reset despawns everything, places the start segment at startSegmentPos
 * and fills the track up to MaxSegmentCount. During play, each Update adds at most one segment
 * while below the cap and removes at most one old segment. The generator type chooses between
 * uniform random picks and a shuffled deck that is refilled when it empties. A non-null
 * TestSegment overrides both.
 */
using System.Collections.Generic;
using UnityEngine;
using HyperCasual.Extensions;
using CoinRush.Enums;
using System;

public class SegmentHolder : MonoBehaviour
{
    public List<GameObject> SegmentPrefabList = new List<GameObject>();

    [HideInInspector]
    public List<Segment> SegmentList = new List<Segment>();
    public GameObject StartSegment;
    public Vector3 startSegmentPos;
    private Vector3 nextSegmentPos;

    public int MaxSegmentCount = 10;

    public float DestroyDist = 10f;

    public Transform PlayerTransform;


    public static SegmentHolder Inst;

    public GameObject TestSegment;

    public List<GameObject> AvailableSegments; 
    public EndlessGeneratorType GeneratorType;

    void Awake()
    {
        Inst = this;
    }

    void Start()
    {
        Reset();
    }

    private void Update()
    {
        UpdateStep();
    }

    public void Reset()
    {
        Utils.DespawnList<Segment>(SegmentList);
        nextSegmentPos = startSegmentPos;
        AddSegment(StartSegment);

        AvailableSegments = SegmentPrefabList.GetShuffledClone();

        // The loop starts at 1 because the start segment already fills one slot. Each call also
        // checks whether the first segment should be removed.
        for (int i = 1; i < MaxSegmentCount; i++)
        {
            UpdateSegments();
        }
    }

    private void UpdateStep()
    {
        if (GameStateManager.gameStateManager.state == GameStateManager.State.Play)
        {
            UpdateSegments();
        }
    }

    private void UpdateSegments()
    {
        switch (GeneratorType)
        {
            case EndlessGeneratorType.FromPrefabList:
                FromPrefabList();
                break;
            case EndlessGeneratorType.Shuffled:
                FromShuffledList();
                break;
            default:
                throw new System.NotImplementedException($"unknown generator type requested");
        }
            

        // A segment is removed once its end lies more than DestroyDist behind the player in z. For
        // example, with its end at z 50 and DestroyDist 10, it goes once the player passes z 60.
        if (SegmentList[0].EndPos.position.z + DestroyDist < PlayerTransform.position.z)
        {
            RemoveSegment(SegmentList[0]);
        }
    }

    private void FromShuffledList()
    {
        if (SegmentList.Count < MaxSegmentCount)
        {
            AvailableSegments = AvailableSegments.IsEmpty() ? SegmentPrefabList.GetShuffledClone() : AvailableSegments;

            var segment = TestSegment == null ? AvailableSegments.PopRandom() : TestSegment;
            AddSegment(segment);
        }
    }

    private void FromPrefabList()
    {
        if (SegmentList.Count < MaxSegmentCount)
        {
            int segmentIndex = UnityEngine.Random.Range(0, SegmentPrefabList.Count);
            GameObject segmentGameObject = SegmentPrefabList[segmentIndex];

            if (TestSegment != null)
            {
                segmentGameObject = TestSegment;
            }

            AddSegment(segmentGameObject);
        }
    }

    private void RemoveSegment(Segment segment)
    {
        SimplePool.Despawn(segment.gameObject);
        SegmentList.Remove(segment);
    }

    private void AddSegment(GameObject prefab)
    {
        Segment segment;

        segment = Utils.SpawnObject(prefab, transform, false).GetComponent<Segment>();

        // Offsets the spawn so the new segment's StartPos marker lands exactly on the previous
        // joint, then stores this segment's EndPos as the next joint.
        segment.transform.position = nextSegmentPos - segment.StartPos.localPosition;
        nextSegmentPos = segment.EndPos.position;

        SegmentList.Add(segment);
    }
}
