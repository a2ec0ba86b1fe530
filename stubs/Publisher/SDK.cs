// Stand-in for the publisher SDK's rewarded videos and interstitials.
using CoinRush.Components;
using UnityEngine;

/// <summary>
/// A rewarded video is always ready and completes at once; ShowVideo then hands on the reward
/// named by WatchVideo (2: revive the run).
/// </summary>
public class SDK
{
    public static SDK instance = new SDK();

    public bool hasVideo;

    public int WatchVideo;

    public bool IsVideo()
    {
        hasVideo = true;
        Debug.Log("SDK::Video Ready");
        return hasVideo;
    }

    public void Inters()
    {
        Debug.Log("SDK::Showing Interstitial");
    }

    public void ShowVideo()
    {
        Debug.LogFormat("SDK::Showing Video::Reward {0}", WatchVideo);

        int reward = WatchVideo;
        WatchVideo = 0;

        switch (reward)
        {
            case 2: // revive
                RunManager.Instance.InitializeReviveRun();
                break;
            default:
                Debug.LogWarningFormat("SDK::Unknown Reward::{0}", reward);
                break;
        }
    }
}
