/*
 * Builds a level's segment sequence by repeatedly choosing a package with a roll between 0 and 100
 * and taking one segment from that package's list. Packages are sorted and cloned once per call,
 * and segments are taken out of the clones. When a clone has been emptied, it is refilled from the
 * sorted copy at the same index. Random picks try to skip segments that appeared in the sequence
 * from the previous call, which is saved at the end of each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoinRush.Enums;
using CoinRush.Extensions;
using CoinRush.Utilities;
using HyperCasual.Core.Data;
using HyperCasual.Extensions;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace CoinRush.Data
{
    [Serializable]
    public class LevelGeneratorData
    {
        public int LevelRange;
        public RandomInt SegmentCount;
        public int CoinsToSpawn;
        public List<LevelSegmentListData> Packages;

        public List<GameObject> PreviousSequence { get; private set; }

        public List<GameObject> GenerateSequence()
        {
            Debug.LogFormat($"LevelGeneratorData::Generating Sequence");

            // A zero SegmentCount makes the length the total number of segments across all
            // packages; for example, packages of 4 and 6 segments give 10.
            int count = !SegmentCount.IsZero()
                ? SegmentCount.GetRandom()
                : GenerateSegmentSum();

            var sequence = new List<GameObject>(count);

            var sorted_packages = Packages.GetSortedClone();
            var final_packages  = GenerateFinalPackages(sorted_packages);

            while (sequence.Count < count)
            {
                var segment_list = GetSegmentList(final_packages, sorted_packages);

                // Any Shuffle but Random takes segments in list order. Otherwise the pick is random
                // and avoids last level's segments.
                var segment = segment_list.Shuffle != ShuffleType.Random
                    ? segment_list.Segments.PopFirst()
                    : GetRandomSegment(segment_list);

                sequence.Add(segment);
            }

            // Saved as a separate list, so a caller changing the returned list does not change
            // what the next call avoids.
            PreviousSequence = sequence.ToList();
            return sequence;
        }

        private int GenerateSegmentSum()
        {
            var sum = 0;

            foreach (var pack in Packages)
                sum += pack.Target.Segments.Count;

            return sum;
        }

        /// <summary>
        /// While the picked segment was used last time, this retries with a new random index, up to
        /// the list's count. For example, 3 segments that were all used before give three misses,
        /// and then step 3 falls back to PopRandom. With no previous sequence it pops a random
        /// segment at once.
        /// </summary>
        private GameObject GetRandomSegment(SegmentListData segment_list, int step = 0)
        {
            if (step >= segment_list.Segments.Count ||
                PreviousSequence.IsNullOrEmpty())
            {
                return segment_list.Segments.PopRandom();
            }

            var index   = segment_list.Segments.GetRandomIndex();
            var segments = segment_list.Segments;

            return PreviousSequence.Contains(segments[index])
                ? GetRandomSegment(segment_list, step + 1)
                : segments.Pop(index);
        }

        private SegmentListData GetSegmentList(List<LevelSegmentListData> final_packages, List<LevelSegmentListData> sorted_packages)
        {
            var value = Random.Range(0, 1f) * 100;

            var package = final_packages.GetPackage((int)value);

            if (!package.Target.Segments.IsEmpty())
            {
                return package.Target;
            }

            // Matching indices work because final_packages were cloned from sorted_packages in the
            // same order.
            var index        = final_packages.IndexOf(package);
            var sorted_clone = sorted_packages[index];

            package.Target = InstantiateData.Perform(sorted_clone.Target);

            return package.Target;
        }

        private static List<LevelSegmentListData> GenerateFinalPackages(List<LevelSegmentListData> sorted_packages)
        {
            var final_packages = new List<LevelSegmentListData>(sorted_packages.Count);

            for (int i = 0; i < sorted_packages.Count; i++)
                final_packages.Add(sorted_packages[i].GetClone());

            return final_packages;
        }
    }
}
