// Stand-in for UnityEngine.Keyframe (plain value type, Unity's documented behaviour).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        private float m_Time;
        private float m_Value;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
        }

        public float time => m_Time;
        public float value => m_Value;
    }
}
