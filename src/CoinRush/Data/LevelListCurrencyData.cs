/*
 * Gives a level index its coin amount and a random coin variance, using intervals whose start and
 * end levels are both inclusive. When no interval contains the index, the last interval is used.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CoinRush.Data
{
    [CreateAssetMenu(fileName = "LevelListCurrency", menuName = "[Coin Rush]/Level List Currency Data", order = 0)]
    public class LevelListCurrencyData : ScriptableObject
    {
        public List<CoinsPerLevelInterval> coinIntervals;

        /// <summary>
        /// If intervals overlap, the first one in the list that matches wins.
        /// </summary>
        public int GetCurrentLevelCoinAmount(int levelIndex)
        {
            for (var i = 0; i < coinIntervals.Count; i++)
            {
                if (levelIndex >= coinIntervals[i].startLevel && levelIndex <= coinIntervals[i].endLevel)
                {
                    return coinIntervals[i].coinAmount;
                }
            }

            return coinIntervals[coinIntervals.Count - 1].coinAmount;
        }
        
        public int GetCurrentLevelCoinVariance(int levelIndex)
        {
            for (var i = 0; i < coinIntervals.Count; i++)
            {
                if (levelIndex >= coinIntervals[i].startLevel && levelIndex <= coinIntervals[i].endLevel)
                {
                    // Integer Random.Range leaves out its maximum, so the +1 makes the range
                    // symmetric: a variance of 2 gives a value from -2 through 2.
                    var amountVariance =
                        Random.Range(-coinIntervals[i].amountVariance, coinIntervals[i].amountVariance + 1);
                    return amountVariance;
                }
            }

            var finalVariance = Random.Range(-coinIntervals[coinIntervals.Count - 1].amountVariance,
                coinIntervals[coinIntervals.Count - 1].amountVariance + 1);
            return finalVariance;
        }
    }
}
