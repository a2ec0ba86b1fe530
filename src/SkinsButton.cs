/*
 * Click handler that opens the skin screen and leaves the previous screen active.
 */
using CoinRush.Components;
using CoinRush.Enums;
using UnityEngine;
using UnityEngine.UI;

public class SkinsButton : MonoBehaviour
{
    public void SkinsButtonClicked()
    {
        LevelInterfaceManager.Instance.HandleSkinScreen(ScreenPushMode.KeepPreviousActive);
    }
}
