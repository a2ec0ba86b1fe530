using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CoinRush.Components.GameComponents;
using HyperCasual.Data;
public class CoinsCounter : MonoBehaviour
{
    public Text coinAmmount;
    // Start is called before the first frame update
    void Start()
    {
       GameCurrencyManager.Instance.CurrencyAdded += CurrencyAdded;
       // Shows the current amount right away, because the event only fires when currency is added
       // later.
       UpdateCounter();
    }

    /// <summary>
    /// The event arguments are ignored and the amount is always reread from the manager.
    /// </summary>
    void CurrencyAdded(object sender, IntArgs e)
    {
        UpdateCounter();
    }

    public void UpdateCounter()
    {
        coinAmmount.text = GameCurrencyManager.Instance.GetCurrencyAmmount().ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
