/*
 * Currency tests cover the balance from two sides. Some play levels and read it on the HUD
 * counter, the completed menu and GamePrefs.Currency. Others drive GameCurrencyManager directly
 * for purchases and adds. The assembly-wide attribute turns off xUnit's parallel runs, because
 * every test class shares static singletons, PlayerPrefs and the Engine clock.
 */
using CoinRush.Components;
using CoinRush.Components.GameComponents;
using CoinRush.Components.UIComponents;
using CoinRush.Data;
using HyperCasual.Data;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CurrencyTests
{
    [Fact]
    public void TheDebugButtonAddsCoinsThatTheHudAndTheCompletedMenuShow()
    {
        SceneBuilder scene = Play.Start();
        LevelInterfaceManager screens = LevelInterfaceManager.Instance;
        Text counter = screens.LevelHud.GetComponentInChildren<CoinsCounter>(true).coinAmmount;

        Assert.True(scene.Tap("AddCurrency"));
        Assert.Equal(120, GamePrefs.Currency.Get());
        scene.Tap("Play");
        // 12 s of play carries level 1 to its completed menu.
        Engine.Run(12f);

        Assert.True(screens.LevelCompletedMenu.activeSelf);
        // 120, plus the two tail coins and the coin that landed.
        Assert.Equal("123", screens.LevelCompletedMenu.GetComponent<ShowCurrentCurrency>().Display.text);
        Assert.Equal("123", counter.text);
        Assert.True(scene.Tap("AddCurrency"));
        Assert.Equal("223", counter.text);
        Assert.Equal(223, GamePrefs.Currency.Get());
        Play.NoExceptions();
    }

    [Fact]
    public void TheCoinsThatLandAtEachLevelEndAreEarned()
    {
        SceneBuilder scene = Play.Start();
        LevelInterfaceManager screens = LevelInterfaceManager.Instance;
        Text counter = screens.LevelHud.GetComponentInChildren<CoinsCounter>(true).coinAmmount;
        PlayerTailManager tail = Object.FindObjectsOfType<PlayerTailManager>()[0];
        scene.Tap("Play");
        Engine.Run(12f);

        Assert.Equal(2, tail.GetCurrentTailCount());
        // 23 is the starting 20 plus level 1's two tail coins and the landed coin.
        Assert.Equal("23", screens.LevelCompletedMenu.GetComponent<ShowCurrentCurrency>().Display.text);
        Assert.Equal("23", counter.text);

        // Level 2: to x 0.76, between the blocks, then straight on to the end.
        scene.Tap("Next");
        Engine.Run(6f);
        // The finger drags 43 px left and holds for 0.4 s, then goes back to its start point
        // before lifting, so the sideways drag lasts only that long.
        Engine.FingerDown(540f, 400f);
        Engine.Frame();
        Engine.FingerMove(497f, 400f);
        Engine.Run(0.4f);
        Engine.FingerMove(540f, 400f);
        Engine.Run(0.5f);
        Engine.FingerUp();
        Engine.Run(16f);

        Assert.True(screens.LevelCompletedMenu.activeSelf);
        Assert.False(Play.Logged("missionFailed"));
        // The total adds level 2's landed coins: whatever tail survived plus the coin itself on
        // top of 23. The counter must show the same figure as the saved balance.
        Assert.Equal(23 + tail.GetCurrentTailCount() + 1, GamePrefs.Currency.Get());
        Assert.Equal(GamePrefs.Currency.Get().ToString(), counter.text);
        Play.NoExceptions();
    }

    [Fact]
    public void PurchaseSpendsOnlyABalanceThatCoversIt()
    {
        Engine.Reset();
        // A fresh manager after Engine.Reset starts at 20, once Initialize has run.
        var currency = new GameObject("Game").AddComponent<GameCurrencyManager>();
        currency.Initialize();

        Assert.Equal(20, currency.CurrentAmount);
        // A price of 21 is above the balance of 20, so it is refused and nothing is taken. A price
        // of exactly 20 is allowed and leaves 0 saved.
        Assert.False(currency.AttemptPurchase(21));
        Assert.Equal(20, currency.CurrentAmount);
        Assert.True(currency.AttemptPurchase(20));
        Assert.Equal(0, GamePrefs.Currency.Get());
    }

    [Theory]
    [InlineData(5, 3, 8)]
    [InlineData(5, -8, 0)]
    public void AddSavesTheBalanceFlooredAtZeroAndReportsBoth(int start, int value, int expected)
    {
        Engine.Reset();
        // The saved balance is written before Initialize, which is when the manager reads it.
        PlayerPrefs.SetInt(GamePrefs.Currency.Key, start);
        var currency = new GameObject("Game").AddComponent<GameCurrencyManager>();
        currency.Initialize();
        IntArgs added = null;
        IntChangedArgs changed = null;
        // The handlers are added after Initialize, so only the events raised by Add are captured.
        currency.CurrencyAdded += (sender, args) => added = args;
        currency.CurrencyChanged += (sender, args) => changed = args;

        // Worked cases: 5 + 3 gives 8; 5 − 8 gives −3, which is floored to 0.
        currency.Add(value);

        Assert.Equal(expected, currency.CurrentAmount);
        Assert.Equal(expected, GamePrefs.Currency.Get());
        // CurrencyAdded carries the requested amount as given (−8 in the second case).
        // CurrencyChanged carries the previous and the floored new balance, (5, 0).
        Assert.Equal(value, added.Target);
        Assert.Equal((start, expected), (changed.Previous, changed.Current));
    }
}
