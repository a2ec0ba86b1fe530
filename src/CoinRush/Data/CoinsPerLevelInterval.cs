/*
 * Serializable level range, from startLevel to endLevel, with a coin amount and its variance. It
 * holds data only.
 */
using System;
using UnityEngine;

namespace CoinRush.Data
{
    [Serializable]
    public class CoinsPerLevelInterval
    {
        [SerializeField]
        public int startLevel;
        [SerializeField]
        public int endLevel;

        [SerializeField]
        public int coinAmount;
        [SerializeField]
        public int amountVariance;
    }
}
