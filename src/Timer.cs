using System;
using UnityEngine;

/// <summary>
/// Counts a duration in scaled time. Ratio runs from 0 to 1; TimerComplete is raised at the end,
/// and a repeating timer then starts over.
/// </summary>
public class Timer : MonoBehaviour
{
    public event Action TimerComplete = delegate { };

    private float duration;
    private float elapsed;
    private bool repeat;
    private bool running;

    public void Reset(float duration, float startRatio, bool repeat)
    {
        this.duration = Mathf.Max(0f, duration);
        this.repeat = repeat;
        // A repeating timer wraps its start into one cycle, e.g. 1.25 starts a quarter in.
        float ratio = repeat ? startRatio - Mathf.Floor(startRatio) : Mathf.Clamp01(startRatio);
        elapsed = ratio * this.duration;
        running = true;
    }

    public float Ratio()
    {
        return duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
    }

    private void Update()
    {
        if (!running)
            return;

        elapsed += Time.deltaTime;

        if (elapsed < duration)
            return;

        if (repeat && duration > 0f)
        {
            elapsed -= duration * Mathf.Floor(elapsed / duration);
        }
        else
        {
            elapsed = duration;
            running = false;
        }

        TimerComplete();
    }
}
