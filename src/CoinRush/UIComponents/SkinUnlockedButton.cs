using CoinRush.Data;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.UIComponents
{
    /// <summary>
    /// The "new skin" button: shows the unlocked skin's icon and name, or is hidden.
    /// </summary>
    public class SkinUnlockedButton : MonoBehaviour
    {
        public Image icon;
        public Text skinName;

        public void Show(SkinConfig skin)
        {
            Debug.LogFormat("SkinUnlockedButton::Showing::{0}", skin.id);

            if (icon != null)
                icon.sprite = skin.icon;

            if (skinName != null)
                skinName.text = skin.name;

            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
