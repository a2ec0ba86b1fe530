/*
 * Pairs a SegmentListData with a Weight. GetClone copies the weight and gets a new SegmentListData
 * through InstantiateData.Perform. CompareTo orders by Weight, so sorting a list of these gives
 * ascending weights.
 */
using System;
using UnityEngine;

namespace CoinRush.Data
{
    /// <summary>
    /// Wrapper class for SegmentListData to include additional data
    /// </summary>
    [Serializable]
    public class LevelSegmentListData : IComparable
    {
        public int Weight;
        public SegmentListData Target;

        public LevelSegmentListData GetClone()
        {
            LevelSegmentListData result = new LevelSegmentListData();

            result.Weight = Weight;
            // Target goes through InstantiateData.Perform instead of being shared, so the clone
            // holds its own SegmentListData.
            result.Target = Utilities.InstantiateData.Perform<SegmentListData> (Target);

            return result;
        }

        public int CompareTo(object other)
        {
            // Any instance compares greater than null, so nulls sort first. A non-matching type
            // throws ArgumentException.
            if (other == null)
            {
                return 1;
            }

            LevelSegmentListData otherLevel = other as LevelSegmentListData;

            if (otherLevel != null)
            {
                return Weight.CompareTo(otherLevel.Weight);
            }
            else
                throw new ArgumentException("Other object is not a LevelSegmentListData instance");
        }
    }
}
