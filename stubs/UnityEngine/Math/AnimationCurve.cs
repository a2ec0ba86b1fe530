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

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // A copy of the keys, sorted by time. Setting replaces all keys (sorted by time, stable).
        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set
            {
                m_Keys = new List<Keyframe>();
                if (value == null)
                {
                    return;
                }
                foreach (Keyframe key in value)
                {
                    Insert(key);
                }
            }
        }

        public int length => m_Keys.Count;

        public Keyframe this[int index] => m_Keys[index];

        // Returns the index of the added key, or -1 when a key already exists at that time.
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        public int AddKey(Keyframe key)
        {
            foreach (Keyframe existing in m_Keys)
            {
                if (existing.time == key.time)
                {
                    return -1;
                }
            }
            return Insert(key);
        }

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

        // Straight line between two keys, with tangents set to its slope.
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return Linear(timeStart, value, timeEnd, value);
        }

        // Keys with flat tangents as in Unity; this stand-in evaluates them linearly, so the
        // ease in/out shape is not reproduced (the curve is a straight line between the two keys).
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        // Inserts after any keys with a time <= key.time and returns the index.
        private int Insert(Keyframe key)
        {
            int index = m_Keys.Count;
            while (index > 0 && m_Keys[index - 1].time > key.time)
            {
                index--;
            }
            m_Keys.Insert(index, key);
            return index;
        }
    }
}
