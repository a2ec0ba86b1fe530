using System;
using UnityEngine;

namespace CoinRush.Currency
{
    /// <summary>
    /// Button for a consumable paid with a rewarded video; every attempt is announced through the
    /// static RVConsumableAttempted event.
    /// </summary>
    public class RVConsumableButton : MonoBehaviour
    {
        public static event Action RVConsumableAttempted = delegate { };

        public void Attempt()
        {
            Debug.Log("RVConsumableButton::Attempting");
            RVConsumableAttempted();
        }
    }
}
