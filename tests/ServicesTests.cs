/*
 * Checks the ad and store services and the local JSON config. The scene tests follow the native
 * campaign, the no-ads purchase, the debug ads toggle, an interstitial after a failed run, and the
 * rate-us prompt on Android and iPhone. The config tests read values along a key path and fall
 * back to the caller's defaults when a step is missing or holds another type.
 */
using System.Linq;
using CoinRush.Components;
using CoinRush.Components.UIComponents;
using HyperCasual.PsdkSupport;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void NativeCampaignHidesBannersUntilNoAdsAndAFailedRunShowsAnInterstitial()
    {
        SceneBuilder scene = Play.Start();
        LevelInterfaceManager screens = LevelInterfaceManager.Instance;
        var campaign = screens.StartRunMenu.GetComponentInChildren<NativeCampaignElement>();

        // A purchase report is logged at startup.
        Assert.True(Play.Logged("PsdkAppsFlyer::Reporting Purchase::555::USD"));
        Assert.True(campaign.Display.activeSelf);
        // While the campaign is showing, banners stay off.
        Assert.False(PSDKMgr.Instance.GetBannersService().IsActive());

        Singleton<PSDKWrapper>.Instance.SetPurchased("noads", true);
        // One frame after the noads purchase, the campaign hides.
        Engine.Frame();
        Assert.False(campaign.Display.activeSelf);

        Assert.True(scene.Tap("ToggleAds"));
        Assert.True(PSDKWrapper.DebugDisableAds);
        // While ads are disabled, the toggle's label offers to turn them on.
        Assert.Equal("Ads On", Object.FindObjectsOfType<ToggleAds>().Single().GetComponentInChildren<Text>().text);
        scene.Tap("ToggleAds");
        Assert.False(PSDKWrapper.DebugDisableAds);

        scene.Tap("Play");
        Engine.Run(1f);
        // Hitting an obstacle fails the run, and an interstitial follows within 3 seconds.
        scene.Coin.HitObstacle(new GameObject("Block"));
        Engine.Run(3f);
        Assert.True(Play.Logged("SDK::Showing Interstitial"));
        Play.NoExceptions();
    }

    [Fact]
    public void RateUsOpensAfterACompletedLevelAndTheBackKeyClosesIt()
    {
        SceneBuilder scene = Play.Start();
        LevelInterfaceManager screens = LevelInterfaceManager.Instance;
        // Setting rate_us_checks to 2 makes this completed level the one that shows the prompt.
        PlayerPrefs.SetInt("rate_us_checks", 2);

        scene.Tap("Play");
        Engine.Run(15f);
        Assert.True(screens.RateUsHud.activeSelf);
        Assert.False(screens.LevelCompletedMenu.activeSelf);

        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        // Back closes rate-us, shows the completed menu below it and reports the back result.
        Assert.False(screens.RateUsHud.activeSelf);
        Assert.True(screens.LevelCompletedMenu.activeSelf);
        Assert.True(Play.Logged("popUp::{missionID=1, popUpLocation=levelCompleted, popupResult=back, popUpName=rateUs}"));
        Play.NoExceptions();

        // On iPhone the completed menu shows first and the store's own prompt asks.
        scene = Play.Start();
        screens = LevelInterfaceManager.Instance;
        Engine.SetPlatform(RuntimePlatform.IPhonePlayer);
        PlayerPrefs.SetInt("rate_us_checks", 2);
        scene.Tap("Play");
        Engine.Run(15f);
        Assert.True(screens.LevelCompletedMenu.activeSelf);
        Assert.False(screens.RateUsHud.activeSelf);
        Assert.True(Play.Logged("RateUsService::Requesting Store Review"));
        Play.NoExceptions();
    }

    [Fact]
    public void LocalConfigReadsValuesAlongAKeyPath()
    {
        var config = new PsdkLocalConfig("{\"ads\": {\"banner\": {\"id\": \"home\", \"delay\": 30, \"on\": true, \"slots\": [1, \"b\"]}}}");

        Assert.Equal("home", config.GetString(new[] { "ads", "banner", "id" }, "none"));
        Assert.Equal(30L, config.GetLong(new[] { "ads", "banner", "delay" }, 5));
        Assert.True(config.GetBool(new[] { "ads", "banner", "on" }, false));
        // Numbers in an array come back as long, so 1 reads as 1L beside the string.
        Assert.Equal(new object[] { 1L, "b" }, config.GetArray(new[] { "ads", "banner", "slots" }));
    }

    [Theory]
    [InlineData("{\"a\": {\"b\": 1.5}}", "a.b")]
    [InlineData("{\"a\": [1]}", "a.b")]
    [InlineData("{\"a\": {\"b\": {\"c\": 1}}}", "a")]
    [InlineData("{\"a\": ", "a")]
    public void LocalConfigGivesTheDefaultsForWhatIsMissingOrOfAnotherType(string json, string path)
    {
        // Rows: 1.5 is not a long, string or bool; a path that goes into an array; a path that
        // ends on an object; truncated JSON. Each read gives the default, and GetArray gives null.
        var config = new PsdkLocalConfig(json);
        string[] keys = path.Split('.');

        Assert.Equal("def", config.GetString(keys, "def"));
        Assert.Equal(7L, config.GetLong(keys, 7));
        Assert.True(config.GetBool(keys, true));
        Assert.Null(config.GetArray(keys));
    }
}
