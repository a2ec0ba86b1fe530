/*
 * Pops the top interface screen when the close action fires.
 */
using CoinRush.Components;
using CoinRush.Logging;
using UnityEngine;

public class PopupCloseButton : MonoBehaviour
{
	public void PopupCloseClicked()
	{
        LevelInterfaceManager.Instance.PopScreen();
    }
}
