/*
 * Enables an optional animator once the run starts. InitializeForRun subscribes to RunStarting and
 * returns itself for chaining. The handler unsubscribes before acting, so each subscription fires
 * once.
 */
using System;
using UnityEngine;

namespace CoinRush.Components
{
    public class LevelNewStartSegment : MonoBehaviour
    {
        public Animator HandleAnimator;

        public LevelNewStartSegment InitializeForRun()
        {
            Debug.Log("LevelNewStartSegment::Initializing For Run");

            RunManager.Instance.RunStarting += HandleRunStarting;

            return this;
        }

        private void HandleRunStarting(object sender, EventArgs args)
        {
            Debug.Log("LevelNewStartSegment::Handling Run Started");

            RunManager.Instance.RunStarting -= HandleRunStarting;

            // A missing animator is skipped.
            if (HandleAnimator != null)
            {
                HandleAnimator.enabled = true;
            }
        }
    }
}
