using System;
using System.Collections.Generic;
using System.Linq;
using CoinRush.Data;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Extensions
{
    public static class DataExtensions
    {
        /// <summary>
        /// Renames an asset, e.g. a clone back to its source's name, and returns it.
        /// </summary>
        public static T SetName<T>(this T target, string name) where T : ScriptableObject
        {
            target.name = name;
            return target;
        }

        /// <summary>
        /// Logs every problem of the level list that would break level generation; a list without
        /// levels cannot be played and throws.
        /// </summary>
        public static LevelListData Validate(this LevelListData target)
        {
            Debug.LogFormat("LevelListData::Validating::{0}", target.name);

            if (target.Levels.IsNullOrEmpty())
                throw new InvalidOperationException(string.Format("LevelListData::{0}::No Levels", target.name));

            for (int i = 0; i < target.Levels.Count; i++)
            {
                LevelGeneratorData level = target.Levels[i];

                if (level.LevelRange <= 0)
                    Debug.LogWarningFormat("LevelListData::{0}::Level {1}::Level range {2} covers no level", target.name, i, level.LevelRange);

                if (level.Packages.IsNullOrEmpty())
                {
                    Debug.LogError(string.Format("LevelListData::{0}::Level {1}::No packages", target.name, i));
                    continue;
                }

                foreach (var package in level.Packages)
                {
                    if (package.Target == null || package.Target.Segments.IsNullOrEmpty())
                        Debug.LogError(string.Format("LevelListData::{0}::Level {1}::Package without segments", target.name, i));
                }
            }

            if (target.currencyData == null || target.currencyData.coinIntervals.IsNullOrEmpty())
                Debug.LogError(string.Format("LevelListData::{0}::No coin intervals", target.name));

            return target;
        }

        /// <summary>
        /// A copy of the list in ascending order; the list itself is not reordered.
        /// </summary>
        public static List<T> GetSortedClone<T>(this List<T> target) where T : IComparable
        {
            List<T> result = target.ToList();
            result.Sort();
            return result;
        }

        /// <summary>
        /// Packages come sorted by weight, so their weights act as rising thresholds: a roll of 0
        /// to 100 takes the first package whose weight reaches it, the last one past them all.
        /// </summary>
        public static LevelSegmentListData GetPackage(this List<LevelSegmentListData> packages, int roll)
        {
            return packages.FirstOrDefault(package => roll <= package.Weight) ?? packages.GetLast();
        }
    }
}
