/*
 * Rebuilds the level layout by calling InitializeForRun on the run's LevelLayoutManager, then
 * destroys one end-segment object.
 */
using UnityEngine;
using CoinRush.Components;

namespace CoinRush.Utilities
{
    public static class DebugLevelRefresh
    {
        public static void Perform()
        {
            Debug.Log("DebugLevelRefresh::Performing");

            LevelLayoutManager layout = RunManager.Instance.GetComponent<LevelLayoutManager>();
            // Captured before InitializeForRun, so the choice reflects the layout as it was
            // beforehand.
            bool is_using_end_segment = layout.EndSegment != null;

            layout.InitializeForRun();
            GameObject.Destroy(is_using_end_segment ? layout.PreviousEndSegment.gameObject : layout.EndSegment.gameObject);
        }
    }
}
