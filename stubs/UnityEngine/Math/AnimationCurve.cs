// Stand-in for UnityEngine.AnimationCurve (keyframe curve; evaluates linearly between keys, not Hermite).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        // The keys are sorted by time (stable).
        public AnimationCurve(params Keyframe[] keys)
        {
            foreach (Keyframe key in keys)
            {
                Insert(key);
            }
        }

        public int length => m_Keys.Count;

        public Keyframe this[int index] => m_Keys[index];

        // Linear interpolation between neighbouring keys; outside the key range the first/last
        // key's value is held (ClampForever); 0 when the curve has no keys.
        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0)
            {
                return 0f;
            }
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            if (time >= m_Keys[count - 1].time)
            {
                return m_Keys[count - 1].value;
            }
            for (int i = 1; i < count; i++)
            {
                Keyframe b = m_Keys[i];
                if (time <= b.time)
                {
                    Keyframe a = m_Keys[i - 1];
                    float span = b.time - a.time;
                    float t = span > 0f ? (time - a.time) / span : 1f;
                    return a.value + (b.value - a.value) * t;
                }
            }
            return m_Keys[count - 1].value;
        }

        // Straight line between two keys.
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        // Inserts after any keys with a time <= key.time.
        private void Insert(Keyframe key)
        {
            int index = m_Keys.Count;
            while (index > 0 && m_Keys[index - 1].time > key.time)
            {
                index--;
            }
            m_Keys.Insert(index, key);
        }
    }
}
