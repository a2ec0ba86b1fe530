/*
 * Previews a skin's mesh, material, name and price, and buys it with soft currency. Show must run
 * first, because it sets the skin and price that PurchaseSkin uses. A successful purchase logs two
 * analytics events, unlocks the skin, pops this screen and then selects the skin on the skins
 * screen.
 */
using CoinRush.Skins;
using CoinRush.Logging;
using UnityEngine;
using UnityEngine.UI;
using CoinRush.UIComponents;
using CoinRush.Components.GameComponents;
using CoinRush.Components;

public class PurchaseSkinScreen : MonoBehaviour
{
	public GameObject spinningCoin;
	public GameObject spinningCoinSecondFace;

	public Text coinName;
	public Text getButtonText;
	public Text priceText;

    private int price;
    private SkinView skin;

    public void Show(SkinView skin)
    {
        this.skin = skin;
        spinningCoin.GetComponent<MeshFilter>().mesh = skin.Data.mesh;
		spinningCoin.GetComponent<MeshRenderer>().material = skin.Data.material;
		coinName.text = skin.Data.name;
		spinningCoinSecondFace.SetActive(skin.Data.isDoubleSidedSkin);
		getButtonText.text = "购买";
        priceText.text = skin.Data.condition.value.ToString();
        price = skin.Data.condition.value;
    }

    /// <summary>
	/// Closes this screen.
	/// </summary>
    public void Close()
    {
        LevelInterfaceManager.Instance.PopScreen();
    }

    /// <summary>
    /// purchase logic implementation (Called by UI, do not delete)
    /// </summary>
  	public void PurchaseSkin()
	{
        // The balance is read before spending, so the shop log records the amount held before the
        // price was taken.
        int oldAmount = GameCurrencyManager.Instance.CurrentAmount;
		// If the attempt fails, nothing changes and the screen stays open.
		if (GameCurrencyManager.Instance.AttemptPurchase(price))
		{
            SendDeltaEvent.LogGameTransaction("coin", price, skin.Data.name, 1, 0, "premiumSkin");
            SendDeltaEvent.LogVisitShop("buy", "softCurrency", oldAmount, price, skin.Data.name, "skinsGallery", "mainMenu", string.Empty);

			skin.Data.Unlocked = true;

			Close();

			LevelInterfaceManager.Instance.SkinsScreen.GetComponent<SkinsManager>().SelectSkin(skin);
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
