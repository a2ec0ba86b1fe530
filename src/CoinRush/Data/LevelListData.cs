/*
 * Tracks the current level and the highest completed level, both loaded from GamePrefs by
 * Initialize, and finds the generator that covers a given level index. IncrementLevel and
 * UpdateHighestReached write their changes back to GamePrefs, and UpdateHighestReached also
 * reports a statistic.
 */
using System.Collections.Generic;
using HyperCasual;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Data
{
    [CreateAssetMenu(fileName = "LevelList", menuName = "[Coin Rush]/Level List Data", order = 0)]
    public class LevelListData : ScriptableObject
    {
        public int CurrentLevel;
        public int HighestCompleted;

        public List<LevelGeneratorData> Levels;

        public LevelListCurrencyData currencyData;

        public void IncrementLevel()
        {
            Debug.LogFormat($"LevelListData::Incrementing Level::{CurrentLevel} --> {CalculateNextLevel()}");

            CurrentLevel = CalculateNextLevel();
            GamePrefs.SetCurrentLevel(CurrentLevel);
            
        }

        public void UpdateHighestReached()
        {
            Debug.LogFormat($"LevelListData::Updating Highest Reached::{HighestCompleted} --> {CurrentLevel}");

            // Equal values also pass, so replaying the highest level writes the same value again;
            // the statistic is given HighestCompleted plus one.
            if (CurrentLevel >= HighestCompleted)
            {
                HighestCompleted = CurrentLevel;

                GamePrefs.SetHighestCompletedLevel(HighestCompleted);
                StatisticsService.SetStat("highest_completed_level", HighestCompleted + 1);
            }
        }

        public LevelGeneratorData GetCurrentGenerator()
        {
            Debug.LogFormat($"LevelListData::Getting Current Generator");
            return GetGenerator(CurrentLevel);
        }

        public LevelGeneratorData GetGenerator(int level)
        {
            Debug.LogFormat($"LevelListData::Getting Generator::Level::{level}");

            // Starting at -1 makes the running sum of LevelRange equal the last level index each
            // generator covers. Ranges of 3 and 5 cover levels 0-2 and 3-7, so level 4 gets the
            // second generator.
            var current_level = -1;

            for (var i = 0; i < Levels.Count; i++)
            {
                var generator = Levels[i];
                current_level += generator.LevelRange;

                if (current_level >= level)
                {
                    return generator;
                }
            }

            // Levels beyond the summed ranges reuse the last generator.
            return Levels.GetLast();
        }

        public LevelListData Initialize()
        {
            Debug.LogFormat($"LevelListData::Initializing::{name}");

            CurrentLevel     = GamePrefs.GetCurrentLevel();
            HighestCompleted = GamePrefs.GetHighestCompletedLevel();

            return this;
        }

        private int CalculateNextLevel()
        {
            return CurrentLevel + 1;
        }
    }
}
