// Stand-in for LeanTween: a small tween runner; values change linearly over scaled time, then the callback runs.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float from;
    internal float to;
    internal float time;
    internal float passed;
    internal Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(new LTDescr { target = gameObject, from = from, to = to, time = time, onUpdate = callOnUpdate });
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        Transform moved = gameObject.transform;
        Action<float> setX = x => moved.position = new Vector3(x, moved.position.y, moved.position.z);
        return Add(new LTDescr { target = gameObject, from = moved.position.x, to = to, time = time, onUpdate = setX });
    }

    // The runner lives on a hidden object of its own, as LeanTween's does.
    private static LTDescr Add(LTDescr tween)
    {
        if (runner == null)
        {
            tweens.Clear();
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }

        tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }

            tween.passed += Time.deltaTime;
            float ratio = tween.time <= 0f ? 1f : Mathf.Clamp01(tween.passed / tween.time);
            tween.onUpdate(tween.from + (tween.to - tween.from) * ratio);

            if (ratio < 1f)
                continue;

            tweens.Remove(tween);

            if (tween.onComplete != null)
                tween.onComplete();
        }
    }
}

public static class LeanTest
{
    public static bool testsFinished;

    public static string formatB(string str)
    {
        return "<b>" + str + "</b>";
    }

    public static void overview()
    {
        Debug.Log(formatB("LeanTest::Overview::Tests finished::" + testsFinished));
    }
}
