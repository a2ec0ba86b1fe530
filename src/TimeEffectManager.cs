/*
 * Drives Time.timeScale along an animation curve for slow motion, timing it in real seconds so the
 * slowdown does not stretch its own duration.
 */
using UnityEngine;
public class TimeEffectManager : MonoBehaviour
{
    public static TimeEffectManager Inst;

    private float slowMoActivationTime;
    private bool slowMoActive;

    public AnimationCurve SlowMoCurve;

    void Awake()
    {
        Inst = this;
    }

    private void Update()
    {
        if (slowMoActive)
        {
            float elapsed = Time.realtimeSinceStartup - slowMoActivationTime;
            Time.timeScale = SlowMoCurve.Evaluate(elapsed);
            // Runs until the elapsed time passes the curve's last key.
            slowMoActive = elapsed < SlowMoCurve[SlowMoCurve.length - 1].time;
        }
    }

    public void ActivateSlowMo()
    {
        slowMoActivationTime = Time.realtimeSinceStartup;
        slowMoActive = true;
    }
}
