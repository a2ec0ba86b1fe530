/*
 * Debug button that adds a fixed Value of currency through GameCurrencyManager.Add on each click.
 * Awake fills the label's {0} with Value, so "+{0}" with 100 shows "+100".
 */
using UnityEngine;
using UnityEngine.UI;
using CoinRush.Components.GameComponents;

namespace CoinRush.Components.UIComponents.DebugUI
{
    public class AddCurrency : MonoBehaviour
    {
        public int Value;
        public Button Button;

        public void Awake()
        {
            Button.onClick.AddListener(PerformAddCurrency);
            // The label is formatted once, so later changes to Value do not update the text.
            string startText = Button.GetComponentInChildren<Text>().text;
            Button.GetComponentInChildren<Text>().text = string.Format(startText, Value);
        }

        private void PerformAddCurrency()
        {
            GameCurrencyManager.Instance.Add(Value);
        }
    }
}
