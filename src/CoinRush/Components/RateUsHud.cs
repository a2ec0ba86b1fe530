using CoinRush.Logging;
using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// The Rate Us popup; FromLocation names where it was opened, for the popup event.
    /// </summary>
    public class RateUsHud : MonoBehaviour
    {
        public static string FromLocation = string.Empty;

        public void BakcButtonClicked()
        {
            Debug.Log("RateUsHud::Closing");

            LevelInterfaceManager.Instance.PopScreen();
            SendDeltaEvent.PopupClosed(FromLocation, "back");
            RunManager.Instance.HandleRateUsClosed();
        }
    }
}
