/*
 * Holds the player's saved currency balance. Initialize loads it from GamePrefs.Currency and
 * subscribes Add to PlayerTailManager.CoinsLanded, so landed coins flow into Add. Add keeps the
 * balance at zero or above, saves it, then raises CurrencyAdded with the requested change and
 * CurrencyChanged with the old and new balance. Awake only sets Instance, so CurrentAmount stays 0
 * until Initialize runs.
 */
using HyperCasual.Data;
using HyperCasual.Extensions;
using HyperCasual.Extensions.ComponentExtensions;
using UnityEngine;

namespace CoinRush.Components.GameComponents
{
    /// <summary>
    /// Game manager responsible with persistent currency management
    /// </summary>
    public class GameCurrencyManager : MonoBehaviour
    {
        public static GameCurrencyManager Instance { get; private set; }
        public static bool Exists { get { return Instance != null; } }
        public int CurrentAmount { get; private set; }

        public static T Get<T>() where T : Component
        {
            // Looks the component up on the singleton's GameObject; if Awake has not run yet,
            // Instance is null and this throws.
            return Instance.GetComponent<T>();
        }

        public event System.EventHandler<IntChangedArgs> CurrencyChanged;
        public event System.EventHandler<IntArgs> CurrencyAdded;

        public void Add(int value)
        {
            int previous = CurrentAmount;

            CurrentAmount += value;
            // Clamps at zero. With 5 coins, Add(-8) stores 0, while CurrencyAdded still reports -8
            // and CurrencyChanged reports 5 to 0.
            CurrentAmount = CurrentAmount >= 0 ? CurrentAmount : 0;

            Data.GamePrefs.Currency.Set(CurrentAmount);

            this.Raise(CurrencyAdded, new IntArgs(value));
            this.Raise(CurrencyChanged, new IntChangedArgs(previous, CurrentAmount));
        }

        public int GetCurrencyAmmount()
        {
            return CurrentAmount;
        }

        public void Initialize()
        {
            this.LogInitialize();
            CurrentAmount = Data.GamePrefs.Currency.Get();
            PlayerTailManager.CoinsLanded += Add;
        }


        /// <summary>
        /// Spends only when the balance covers the cost. A cost of 0 always succeeds and raises
        /// both events with no change.
        /// </summary>
        public bool AttemptPurchase(int cost)
        {
            if (HasEnoughCurrency(cost))
            {
                Add(-cost);
                return true;
            }

            return false;
        }

        public bool HasEnoughCurrency(int ammountNeeded)
        {
            return CurrentAmount >= ammountNeeded;
        }

        public void Awake()
        {
            this.LogAwake();
            // Each Awake overwrites Instance, so the copy that wakes last becomes the singleton.
            Instance = this;
        }

        private void OnDestroy()
        {
            // Removes the handler so the static event no longer calls into a destroyed component.
            PlayerTailManager.CoinsLanded -= Add;
        }
    }
}
