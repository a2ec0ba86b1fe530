/*
 * Coin tests play level 1 through the scene and check two things. The run start hands each spawn
 * area its share of the level's coins and gives them the player's look. Coins rolled over become a
 * tail of ghosts that follow the coin, land with it at the level end and are cleared on Next. The
 * results are read back through Object.FindObjectsOfType.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CoinTests
{
    [Fact]
    public void RunStartSpreadsTheLevelsCoinsOverTheAreasOnePerRowInTheCoinsLook()
    {
        SceneBuilder scene = Play.Start();
        scene.Tap("Play");
        Engine.Run(0.3f);

        // Level 1 has 3 coins for two areas of 3 rows each: one each, the shortfall to the first.
        Assert.Equal(new[] { 1, 2 }, Object.FindObjectsOfType<SpawnArea>().Select(area => area.coinsToSpawn).OrderBy(amount => amount));
        CollectableCoin[] coins = Object.FindObjectsOfType<CollectableCoin>();
        // Three distinct z values among the three coins mean no row holds two coins.
        Assert.Equal(3, coins.Select(coin => coin.transform.position.z).Distinct().Count());

        Material look = scene.Coin.MaterialAndMeshHolder.GetComponent<MeshRenderer>().material;
        Assert.All(coins, coin =>
        {
            // The spawn point's reference image is an editing aid and must be hidden once a coin
            // has spawned on it.
            Assert.False(coin.GetComponentInParent<SpawnPoint>().refImage.activeSelf);
            // The coin body shares the very material instance of the player's renderer, so both
            // look the same.
            Assert.Same(look, coin.collectableCoinBody.GetComponent<MeshRenderer>().sharedMaterial);
            // Each coin is given a yaw between 1 and 30 degrees, never exactly 0.
            Assert.InRange(coin.transform.eulerAngles.y, 1f, 30f);
        });
        Play.NoExceptions();
    }

    [Fact]
    public void CollectedCoinsTrailTheCoinAsGhostsLandWithItAndAreClearedForTheNextLevel()
    {
        int landed = 0;
        // The handler is added before Start so that no landing is missed. CoinsLanded is static,
        // so the handler is removed at the end; otherwise it would outlive this test and keep
        // writing into its local.
        System.Action<int> report = count => landed = count;
        PlayerTailManager.CoinsLanded += report;
        SceneBuilder scene = Play.Start();
        var tail = Object.FindObjectOfType<PlayerTailManager>();

        scene.Tap("Play");
        Engine.Run(4.5f);

        // Two of level 1's coins lie on the middle column, which the coin rolls down.
        Assert.Single(Object.FindObjectsOfType<CollectableCoin>());
        Assert.Equal(2, tail.GetCurrentTailCount());
        // The player's own z is prepended and the list is sorted front to back, so the leading gap
        // is player to first ghost. Every neighbouring gap must be 0.5..1.5 m.
        float[] places = Object.FindObjectsOfType<CoinTail>().Select(coin => coin.transform.position.z).Prepend(scene.Coin.transform.position.z).OrderByDescending(z => z).ToArray();
        Assert.All(places.Zip(places.Skip(1), (ahead, behind) => ahead - behind), gap => Assert.InRange(gap, 0.5f, 1.5f));
        // The ghosts' colliders stay off while they trail. A hit turns them on (see FailTests).
        Assert.All(Object.FindObjectsOfType<CoinTail>(), coin => Assert.False(coin.coinTailBody.GetComponent<Collider>().enabled));

        Engine.Run(8f);
        // After 4.5 + 8 = 12.5 s the level has ended. The count of 3 is the two ghosts plus the
        // coin that landed.
        Assert.Equal(3, landed);

        scene.Tap("Next");
        Engine.Run(2f);
        // Next must empty the tail, so the next level starts with none.
        Assert.Equal(0, tail.GetCurrentTailCount());
        PlayerTailManager.CoinsLanded -= report;
        Play.NoExceptions();
    }
}
