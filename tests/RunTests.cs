using CoinRush.Components;
using UnityEngine;
using Xunit;

public class RunTests
{
    [Fact]
    public void PlayOpensTheHudAndTheCoinRollsDownTheTrack()
    {
        SceneBuilder scene = Play.Start();
        LevelInterfaceManager screens = LevelInterfaceManager.Instance;

        Assert.True(screens.StartRunMenu.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        Assert.True(scene.Tap("Play"));
        Engine.Run(2f);

        Assert.False(screens.StartRunMenu.activeSelf);
        Assert.True(screens.LevelHud.activeSelf);
        Assert.Contains("关卡 1", scene.Show());
        Assert.True(scene.Coin.alive);
        Assert.InRange(scene.Coin.transform.position.z, 15f, 25f);
        Play.NoExceptions();
    }
}
