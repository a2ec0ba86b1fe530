using System;
using System.Collections.Generic;
using UnityEngine;
using CoinRush.Components;
using CoinRush.Enums;

/// <summary>
/// SpawnArea Controller
/// Description: This class is only responsible for creating
/// coins based on the total number of coins that are needed per round and
/// the weight of each area.
/// </summary>
public class SpawnAreaController : MonoBehaviour
{
    // Default value of how many coins to spawn.
    int totalSpawnsInLevel = 5;

    List<SpawnArea> allSpawnAreas = new List<SpawnArea>();
    int totalNumberOfRows;

    PlayerTailManager tailMgr = null;

    private void Start()
    {
        SpawnArea.AnnounceSpawnArea += AddSpawnArea;
        PlayerTailManager.AnnounceTailEnabled += OnAnnounceTail;

        if (RunManager.Instance != null)
        {
            RunManager.Instance.RunStarting += HandleSpawnAreas;
            RunManager.Instance.RunInitializing += Initialize;
        }
    }

    void Initialize(object sender, EventArgs e)
    {
        // The row total must be reset with the list, because weights divide by it.
        totalNumberOfRows = 0;
        allSpawnAreas.Clear();
    }

    void HandleSpawnAreas(object sender, EventArgs e)
    {

        // This prevents dividing by zero rows and indexing an empty list below.
        if (allSpawnAreas.Count == 0)
            return;

        int current = GetComponent<LevelFunnelManager>().CurrentLevel;
        totalSpawnsInLevel = GetComponent<LevelFunnelManager>().LevelList.currencyData.GetCurrentLevelCoinAmount(current);
        totalSpawnsInLevel += GetComponent<LevelFunnelManager>().LevelList.currencyData.GetCurrentLevelCoinVariance(current);

        //Try to Lure Back Chaser from Invincible Tails
        if (RunManager.Instance.StartType == RunStartType.Revive && tailMgr != null)
        {
            // On a revive with an active tail, one coin fewer is spawned per tail segment.
            totalSpawnsInLevel -= tailMgr.GetCurrentTailCount();
        }

        int evaluateSpawns = 0;

        for (int i = 0; i < allSpawnAreas.Count; i++)
        {
            // Each area's weight is its percentage share of all announced rows. With 3 and 1 rows,
            // the weights are 75 and 25.
            allSpawnAreas[i].SetWeight(allSpawnAreas[i].spawnRows * 100f / totalNumberOfRows);
            int chance = (int)allSpawnAreas[i].GetWeight();
            // Truncation loses fractions. With 10 coins the areas get 7 and 2, so the total can
            // fall short.
            int available = (int)(totalSpawnsInLevel * chance / 100f);
            allSpawnAreas[i].SetSpawnAmount(available);
            evaluateSpawns += available;
        }

        if (evaluateSpawns < totalSpawnsInLevel)
        {
            // This is the same list, not a copy, so sorting reorders allSpawnAreas too.
            var sortedList = allSpawnAreas;
            sortedList.Sort((p1, p2) => p2.GetWeight().CompareTo(p1.GetWeight()));

            int index = 0;
            // The shortfall is handed out one coin at a time, heaviest areas first, wrapping
            // around.
            while (evaluateSpawns < totalSpawnsInLevel)
            {
                sortedList[index].SetSpawnAmount(sortedList[index].coinsToSpawn + 1);
                evaluateSpawns++;
                index = (index == sortedList.Count - 1) ? 0 : index + 1;
            }
        }

        //with having the total number of coins in each spawnarea, Spawn coins!
        for (int i = 0; i < allSpawnAreas.Count; i++)
        {
            allSpawnAreas[i].SpawnPoints(allSpawnAreas[i].coinsToSpawn);
        }
    }

    // SpawnAreas are added to the controller when they announce themselves
    void AddSpawnArea(SpawnArea area)
    {
        allSpawnAreas.Add(area);
        totalNumberOfRows += area.spawnRows;
    }

    void OnAnnounceTail(bool val, PlayerTailManager tailManager)
    {
        if (val)
        {
            tailMgr = tailManager;
        }
        else
        {
            tailMgr = null;
        }
    }

    /// <summary>
    /// The events are static, so handlers must be removed or they outlive this component.
    /// </summary>
    void OnDestroy()
    {
        SpawnArea.AnnounceSpawnArea -= AddSpawnArea;
        if (RunManager.Instance != null)
        {
            RunManager.Instance.RunStarting -= HandleSpawnAreas;
            RunManager.Instance.RunInitializing -= Initialize;
        }
        PlayerTailManager.AnnounceTailEnabled -= OnAnnounceTail;
    }
}
