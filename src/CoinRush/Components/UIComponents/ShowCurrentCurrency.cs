/*
 * Writes GameCurrencyManager's current amount into Display using Format, so "{0} coins" with 35
 * gives "35 coins". It refreshes only on enable or an explicit Refresh.
 */
using CoinRush.Components.GameComponents;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components.UIComponents
{
    public class ShowCurrentCurrency : MonoBehaviour
    {
        public Text Display;
        public string Format;

        public void Refresh()
        {
            Display.text = string.Format(Format, GameCurrencyManager.Instance.CurrentAmount);
        }

        public void OnEnable()
        {
            Refresh();
        }
    }
}
