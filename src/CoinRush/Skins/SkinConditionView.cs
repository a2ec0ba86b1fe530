/*
 * Switches a skin's condition panel between two messages by isPremium. Premium skins show the
 * currency icon and the condition value; the others show the condition description.
 */
using UnityEngine;
using TMPro;
using CoinRush.Data;

namespace CoinRush.Skins
{
    public class SkinConditionView : MonoBehaviour
    {
        public TextMeshProUGUI levelsMessage;
        public TextMeshProUGUI PremiumMessage;
        public GameObject currencyIcon;

        bool lockedState = true;

        public void Show(SkinConfig data)
        {
            this.levelsMessage.gameObject.SetActive(!data.isPremium);
            this.PremiumMessage.gameObject.SetActive(data.isPremium);
            this.currencyIcon.SetActive(data.isPremium);

            if (data.isPremium)
            {
                // The text is a fixed label followed by the condition's value.
                this.PremiumMessage.text = "需要 " + data.condition.value;
            }
            else
            {
                this.levelsMessage.text = "完成 " + data.condition.description;
            }

        }
    }
}
