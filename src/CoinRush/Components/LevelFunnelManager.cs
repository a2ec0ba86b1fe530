/*
 * Tracks which level is being played and supplies its segment sequence. Initialize must run first.
 * It takes the level list from LevelOptimizationConfig when that exists, otherwise the serialized
 * one, and stores the result of Perform, Validate and Initialize back in LevelList.
 * InitializeForRun then fixes the generator for the current level, which GenerateLayoutTemplate
 * needs. A completed run advances the level; a failed run leaves it unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CoinRush.Data;
using CoinRush.Extensions;
using CoinRush.Utilities;
using CoinRush.Components.ABTest;

namespace CoinRush.Components
{
    public class LevelFunnelManager : MonoBehaviour
    {
        public LevelListData LevelList;

        public LevelGeneratorData CurrentGenerator { get; private set; }
        public Int32 CurrentLevel { get { return this.LevelList.CurrentLevel; } }

        public List<GameObject> GenerateLayoutTemplate()
        {
            return this.CurrentGenerator.GenerateSequence();
        }

        public void HandleRunCompleted()
        {
            Debug.Log("LevelFunnelManager::Handling Run Completed");
            // The highest reached level is updated before the level index moves on.
            this.LevelList.UpdateHighestReached();
            this.LevelList.IncrementLevel();
        }

        public void HandleRunFailed()
        {
            Debug.Log("LevelFunnelManager::Handling Run Failed");
        }

        public void InitializeForRun()
        {
            Debug.Log("LevelFunnelManager::Initializing For Run");

            this.CurrentGenerator = this.LevelList.GetCurrentGenerator();
        }

        public void Initialize()
        {
            Debug.Log("LevelFunnelManager::Initializing");

            LevelList = InstantiateData.Perform(FindLevelList()).Validate().Initialize();
        }

        LevelListData FindLevelList()
        {
            return !LevelOptimizationConfig.Exists ? this.LevelList : LevelOptimizationConfig.Instance.LevelsList;
        }
    }
}
