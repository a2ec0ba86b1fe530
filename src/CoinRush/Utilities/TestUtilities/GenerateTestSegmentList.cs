/*
 * Copies the segment list with ToList and shuffles the copy unless Shuffle is Linear, so
 * data.Segments itself keeps its order.
 */
using System.Linq;
using System.Collections.Generic;
using HyperCasual.Extensions;
using UnityEngine;

using CoinRush.Enums;

namespace CoinRush.Utilities.TestUtilities
{
    public static class GenerateTestSegmentList
    {
        public static List<GameObject> Perform(Data.SegmentListData data)
        {
            return data.Shuffle != ShuffleType.Linear
                ? data.Segments.ToList().Shuffle()
                : data.Segments.ToList();
        }
    }
}
