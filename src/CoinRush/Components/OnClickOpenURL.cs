/*
 * Adds a click listener in Awake that opens Address with Application.OpenURL; it needs a Button on
 * the same object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class OnClickOpenURL : MonoBehaviour
    {
        public string Address;

        public void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OpenBrowser);
        }

        void OpenBrowser()
        {
            Application.OpenURL(Address);
        }
    }
}
