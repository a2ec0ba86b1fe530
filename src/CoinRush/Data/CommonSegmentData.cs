/*
 * Asset, created from the editor's create menu, holding the coin start position and the segment
 * prefabs for a new run's start, a continued run's start, the end and revive.
 */
using UnityEngine;

namespace CoinRush.Data
{
    [CreateAssetMenu(fileName = "CommonSegments.asset", menuName = "[Coin Rush]/Common Segments", order = -10)]
    public class CommonSegmentData : ScriptableObject
    {
        public Vector3 CoinStartPosition;
        public GameObject StartNewRun;
        public GameObject StartContinueRun;
        public GameObject End;
        public GameObject Revive;
    }
}
