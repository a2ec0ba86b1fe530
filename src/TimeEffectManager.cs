using UnityEngine;
public class TimeEffectManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently woken instance replaces any earlier one.
    /// </summary>
    public static TimeEffectManager Inst;

    private float slowMoActivationTime;

    public AnimationCurve SlowMoCurve;

    void Awake()
    {
        Inst = this;
    }

    private void Update()
    {

    }

    public void ActivateSlowMo()
    {

    }
}
