/*
 * Forwards a settings button click to LevelInterfaceManager's HandleSettings.
 */
using CoinRush.Components;
using HyperCasual.Core;
using UnityEngine;
using UnityEngine.UI;

public class SettingsButton : MonoBehaviour
{
    public void SettingsButtonClicked()
    {
        LevelInterfaceManager.Instance.HandleSettings();
    }
}
