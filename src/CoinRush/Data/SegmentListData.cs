using System.Collections.Generic;
using UnityEngine;
using HyperCasual.Extensions;
using CoinRush.Enums;
using CoinRush.Utilities;

namespace CoinRush.Data
{
    /// <summary>
    /// Object holding all data surrounding segments
    /// on typical list arrangement order
    /// </summary>
    [CreateAssetMenu(fileName = "SegmentList", menuName = "[Coin Rush]/Segment List Data")]
    public class SegmentListData : ScriptableObject
    {
        public ShuffleType Shuffle;
        public List<GameObject> Segments;
    }
}
