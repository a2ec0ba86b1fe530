// Stand-in for the HyperCasual framework's random ranges.
using System;
using UnityEngine;

namespace HyperCasual.Core.Data
{
    [Serializable]
    public struct Interval
    {
        public float min;
        public float max;

        public Interval(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        public float GetRandom()
        {
            return UnityEngine.Random.Range(min, max);
        }
    }

    /// <summary>
    /// A whole number from min to max, both included.
    /// </summary>
    [Serializable]
    public struct RandomInt
    {
        public int min;
        public int max;

        public RandomInt(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        public bool IsZero()
        {
            return min == 0 && max == 0;
        }

        public int GetRandom()
        {
            return UnityEngine.Random.Range(min, max + 1);
        }
    }
}
