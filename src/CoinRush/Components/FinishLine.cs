/*
 * On any collider entering the trigger, plays the Confetti sound through the SoundManager
 * singleton and activates every object in ActivateOnTouch, again on each entry.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CoinRush.Components
{
    public class FinishLine : MonoBehaviour
    {
        public List<GameObject> ActivateOnTouch;

        public void OnTriggerEnter(Collider other)
        {

            SingletonLoad<SoundManager>.Instance.PlayOverlappingSound("Confetti");
            foreach (var item in ActivateOnTouch)
            {
                item.SetActive(true);
            }

        }

    }
}
