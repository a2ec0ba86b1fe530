/*
 * Each time the object is enabled, the tutorial image is made fully opaque and held for
 * TimeUntilFade seconds. LeanTween then fades it to transparent over FadeTime, and the object
 * deactivates itself.
 */
using System.Collections;
using HyperCasual.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class FingerTutorial : MonoBehaviour
    {
        public float TimeUntilFade;
        public float FadeTime;
        public Image FadeTarget;

        public void OnEnable()
        {
            // Restoring full alpha first means a re-enable after a finished fade starts visible
            // again.
            FadeTarget.color = FadeTarget.color.SetAlpha(1f);
            StartCoroutine(PerformFade());
        }

        private IEnumerator PerformFade()
        {
            yield return new WaitForSeconds(TimeUntilFade);
            // Tweens from the current alpha, normally the 1 set in OnEnable, down to 0.
            LeanTween.value(gameObject, UpdateAlpha, FadeTarget.color.a, 0f, FadeTime)
                .setOnComplete(() => { gameObject.SetActiveState(false); });
        }

        private void UpdateAlpha(float value)
        {
            FadeTarget.color = FadeTarget.color.SetAlpha(value);
        }

    }
}
