/*
 * Builds a chain of tail coins behind the player coin in response to events from Coin.Instance and
 * RunManager, which Start subscribes to and OnDestroy unsubscribes from. Each collected coin
 * spawns a tail piece that follows the previous last piece, so list order is chain order. Revive,
 * fall, death and landing events update isRevived and the ghost state of the pieces, and
 * Initialize uses isRevived to either clear the tail or resume it. Two static events report the
 * count on landing and whether a tail manager is active.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Button = UnityEngine.UI.Button;

public class PlayerTailManager : MonoBehaviour 
{
    public GameObject coinTail;

    List<CoinTail> collectedCoinsTail = new List<CoinTail>();
    
    /// <summary>
    /// Both static events start with an empty handler, so they can be raised without a null check
    /// even when nobody subscribes.
    /// </summary>
    public static event Action<int> CoinsLanded = (a) => { };

    public static event Action<bool, PlayerTailManager> AnnounceTailEnabled = (a, b) => { };

    private Coin coin;

    /// <summary>
    /// Set by a revive and cleared by falling, dying or landing; Initialize reads it to decide
    /// whether the next run keeps the existing tail.
    /// </summary>
    private bool isRevived;
    
    public int GetCurrentTailCount()
    {
        return collectedCoinsTail.Count;
    }
    
    void Start () {
        coin = Coin.Instance;
        coin.CoinCollected += HandleCoinCollected;
        coin.CollidedWithObstacle += HandleCoinDied;
        coin.Falling += HandleCoinFalling;
        coin.CoinLanded += HandleCoinLanded;
        CoinRush.Components.RunManager.Instance.RunInitialized += Initialize;
        CoinRush.Components.RunManager.CoinRevived += HandleCoinRevived;
    }

    private void HandleCoinRevived()
    {
        isRevived = true;

        for (var i = 0; i < collectedCoinsTail.Count; i++)
        {
            collectedCoinsTail[i].StopFollowing();
        }
    }

    private void Initialize(object sender, EventArgs e)
    {
        // With an empty tail the method returns before raising AnnounceTailEnabled(true), so
        // listeners get no announcement for that run.
        if(collectedCoinsTail.Count == 0) return;
        
        if (!isRevived)
        {
            for (var i = 0; i < collectedCoinsTail.Count; i++)
            {
                Destroy(collectedCoinsTail[i].gameObject);
            }
            collectedCoinsTail.Clear();
        }
        else
        {
            for (var i = 0; i < collectedCoinsTail.Count; i++)
            {
                collectedCoinsTail[i].RestartFollowing();
            }
        }

        AnnounceTailEnabled(true, this);
    }
    
    private void HandleCoinFalling(object sender, EventArgs e)
    {
        isRevived = false;
    }
    
    void HandleCoinDied (object sender, EventArgs e)
    {
        isRevived = false;
        SetAllToGhost(false);
    }
    
    void HandleCoinCollected(CollectableCoin collectedCoin)
    {
        SpawnCoinInTail(collectedCoin);
    }
    
    void SpawnCoinInTail(CollectableCoin collectable)
    {
        var tailCoin = Utils.SpawnObject(coinTail, transform).GetComponent<CoinTail>();
        tailCoin.Initialize();
        // New pieces start as ghosts; only a death event turns every piece back to non-ghost.
        tailCoin.SetGhost(true);
        
        if (collectedCoinsTail.Count > 0)
        {
            // Linking each new piece to the current last piece keeps the tail a single line; the
            // first piece follows the player coin itself.
            tailCoin.StartFollowing(coin, collectedCoinsTail[collectedCoinsTail.Count - 1].transform);
        }
        else
        {
            tailCoin.StartFollowing(coin, coin.transform);
        }

        collectedCoinsTail.Add(tailCoin);
    }
    

    void OnEnable()
    {
    }

    void OnDestroy()
    {
        coin.CoinCollected -= HandleCoinCollected;
        coin.CollidedWithObstacle -= HandleCoinDied;
        coin.Falling -= HandleCoinFalling;
        coin.CoinLanded -= HandleCoinLanded;
        CoinRush.Components.RunManager.Instance.RunInitialized -= Initialize;
        CoinRush.Components.RunManager.CoinRevived -= HandleCoinRevived;
        // Announces the tail as disabled, passing no manager.
        PlayerTailManager.AnnounceTailEnabled(false, null);
    }

    private void HandleCoinLanded(object sender, EventArgs e)
    {
        // Reports the tail length plus one, e.g. three tail coins give 4.
        PlayerTailManager.CoinsLanded(this.collectedCoinsTail.Count + 1);
        isRevived = false;
    }
    
    private void SetAllToGhost(bool toggle)
    {
        for (var i = 0; i < collectedCoinsTail.Count; i++)
        {
            collectedCoinsTail[i].SetGhost(toggle);
        }
    }
}
