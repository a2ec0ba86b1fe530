using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// Popup telling the player there is no connection. Its Panel is shown by Show and hidden by
    /// Close, which the close button or the back button (through
    /// LevelInterfaceManager.CloseNoInternetHUD) calls.
    /// </summary>
    public class NoInternetHUD : MonoBehaviour
    {
        public GameObject Panel;

        private static NoInternetHUD instance;

        public void Awake()
        {
            instance = this;

            if (Panel != null)
                Panel.SetActive(false);
        }

        public static void Show()
        {
            Debug.Log("NoInternetHUD::Showing");

            LevelInterfaceManager.CloseNoInternetHUD -= HandleClose;
            LevelInterfaceManager.CloseNoInternetHUD += HandleClose;

            if (instance != null && instance.Panel != null)
                instance.Panel.SetActive(true);
            else
                Debug.LogWarning("Missing::NoInternetHUD");
        }

        public void Close()
        {
            HandleClose();
        }

        private static void HandleClose()
        {
            Debug.Log("NoInternetHUD::Closing");

            LevelInterfaceManager.CloseNoInternetHUD -= HandleClose;

            if (instance != null && instance.Panel != null)
                instance.Panel.SetActive(false);

            if (LevelInterfaceManager.Exists)
                LevelInterfaceManager.Instance.NoInternetHudHidden();
        }
    }
}
