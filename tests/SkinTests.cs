/*
 * Checks skin ownership and selection through the skins screen, level rewards and the unlock
 * rules. The scene tests tap screens and check the coin's mesh, the coin balance, saved prefs and
 * the logged shop and transaction events. The unlock rules are checked on bare SkinConfig objects
 * after Engine.Reset, with StatisticsService stats and PlayerPrefs flags set for each case.
 */
using System.Linq;
using CoinRush.Components;
using CoinRush.Components.GameComponents;
using CoinRush.Data;
using CoinRush.Skins;
using HyperCasual;
using HyperCasual.Core;
using UnityEngine;
using Xunit;

public class SkinTests
{
    [Fact]
    public void TheSkinsScreenSellsPremiumSkinsExplainsLockedOnesAndEquipsOwnedOnes()
    {
        SceneBuilder scene = Play.Start();
        LevelInterfaceManager screens = LevelInterfaceManager.Instance;
        MeshFilter model = scene.Coin.MaterialAndMeshHolder.GetComponent<MeshFilter>();

        Assert.True(scene.Tap("Skins"));
        Assert.True(screens.StartRunMenu.activeSelf);
        // The three skins are listed in this order.
        Assert.Equal(new[] { "classic", "gold", "ruby" }, screens.SkinsScreen.GetComponentsInChildren<SkinView>().Select(view => view.name));
        // Gold is locked, so tapping it explains its condition instead of equipping it.
        scene.Tap("gold");
        Assert.Contains("screen SkinConditionScreen: 完成 1 个关卡", scene.Show());
        scene.Tap("Close");

        scene.Tap("ruby");
        Assert.Contains("screen PurchaseSkinScreen: 红宝石 | 100 | 购买", scene.Show());
        // With 20 coins the premium price of 100 cannot be paid: the screen stays open, the mesh
        // stays classic and no transaction is logged.
        scene.Tap("Buy");
        Assert.True(screens.PurchaseSkinScreen.activeSelf);
        Assert.Equal(20, GameCurrencyManager.Instance.CurrentAmount);
        Assert.Equal("classic", model.mesh.name);
        Assert.False(Play.Logged("gameTransaction"));

        scene.Tap("AddCurrency");
        scene.Tap("Buy");
        // AddCurrency brings the balance to 120; buying spends 100 and leaves 20 again.
        Assert.Equal(20, GameCurrencyManager.Instance.CurrentAmount);
        Assert.True(Play.Logged("gameTransaction::{missionID=1, itemSpent=coin, amountSpent=100"));
        Assert.True(screens.SkinsScreen.activeSelf);
        // A purchase equips the skin at once: mesh, current id and the saved selection are all
        // ruby.
        Assert.Equal(("ruby", "ruby", "ruby"), (model.mesh.name, SkinsData.CurrentSkinId, PlayerPrefs.GetString("selected_screen")));
        Assert.False(Play.Logged("visitShop"));
        scene.Tap("Close");
        // visitShop is logged only when the shop closes, with the balance of 120 from before the
        // purchase.
        Assert.True(Play.Logged("visitShop::{missionID=1, visitResult=buy, paymentType=softCurrency, precoinAmount=120"));

        scene.Tap("Skins");
        scene.Tap("classic");
        Assert.Equal("classic", model.mesh.name);
        Play.NoExceptions();
    }

    [Fact]
    public void ALevelThatMeetsASkinsConditionOffersItAndItsButtonEquipsIt()
    {
        SceneBuilder scene = Play.Start();
        LevelInterfaceManager screens = LevelInterfaceManager.Instance;
        scene.Tap("Play");
        Engine.Run(12f);

        // Finishing level 1 meets gold's condition, so the completed menu offers it by name.
        Assert.Contains("screen LevelCompletedMenu: 关卡完成 | Next | NewSkin | 黄金", scene.Show());
        scene.Tap("NewSkin");
        Assert.True(screens.SkinsScreen.activeSelf && screens.LevelCompletedMenu.activeSelf);
        Assert.Equal("gold", scene.Coin.MaterialAndMeshHolder.GetComponent<MeshFilter>().mesh.name);

        scene.Tap("ToggleSkins");
        // ToggleSkins unlocks every skin; a second tap locks them again, which leaves the premium
        // ruby locked.
        Assert.True(scene.Skins.skins.All(skin => skin.Unlocked));
        scene.Tap("ToggleSkins");
        Assert.False(scene.Skins.skins.Last().Unlocked);
        Play.NoExceptions();
    }

    [Theory]
    [InlineData(true, false, "", 0, true)]
    [InlineData(false, false, "", 5, true)]
    [InlineData(false, true, "", 5, false)]
    [InlineData(false, true, "skin_s", 0, true)]
    [InlineData(false, true, "unlockedAllSkins", 0, true)]
    public void ASkinIsUnlockedByItsFlagByDefaultByTheDebugFlagOrByItsConditionUnlessPremium(bool isDefault, bool isPremium, string flag, int stat, bool unlocked)
    {
        // Rows: a default skin is always unlocked; a stat of 5 meets the value of 5 unless the
        // skin is premium; a premium skin needs skin_ plus its id, or unlockedAllSkins, set to 1.
        Engine.Reset();
        var skin = ScriptableObject.CreateInstance<SkinConfig>();
        skin.id = "s";
        skin.isDefault = isDefault;
        skin.isPremium = isPremium;
        skin.condition = new ConditionData { stat = "levels", value = 5 };
        StatisticsService.SetStat("levels", stat);

        if (flag.Length > 0)
            PlayerPrefs.SetInt(flag, 1);

        Assert.Equal(unlocked, skin.Unlocked);
    }

    [Fact]
    public void OnlyANewlyMetConditionIsNewsAndALockedChoiceFallsBackToTheDefault()
    {
        SceneBuilder scene = Play.Start();
        SkinConfig gold = scene.Skins.skins[1], ruby = scene.Skins.skins[2];
        ruby.Unlocked = true;
        // A skin unlocked directly is not counted as news, so RefreshUnlockConditions returns
        // nothing.
        Assert.Empty(SkinsState.instance.RefreshUnlockConditions());

        StatisticsService.SetStat("highest_completed_level", 1);
        // Raising the stat unlocks gold once; the next call finds nothing new.
        Assert.Equal(new[] { gold }, SkinsState.instance.RefreshUnlockConditions());
        Assert.Empty(SkinsState.instance.RefreshUnlockConditions());

        ruby.Unlocked = false;
        SkinsData.CurrentSkinId = "ruby";
        // A selected skin that is locked falls back to the default classic.
        Assert.Equal("classic", scene.Skins.GetCurrentSkin().id);
    }
}
