using CoinRush.Components.GameComponents;
using CoinRush.Data;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CurrencyTests
{
    [Fact]
    public void PurchaseSpendsOnlyABalanceThatCoversIt()
    {
        Engine.Reset();
        var currency = new GameObject("Game").AddComponent<GameCurrencyManager>();
        currency.Initialize();

        Assert.Equal(20, currency.CurrentAmount);
        Assert.False(currency.AttemptPurchase(21));
        Assert.Equal(20, currency.CurrentAmount);
        Assert.True(currency.AttemptPurchase(20));
        Assert.Equal(0, GamePrefs.Currency.Get());
    }
}
