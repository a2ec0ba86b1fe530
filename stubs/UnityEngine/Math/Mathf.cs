// Stand-in for UnityEngine.Mathf (plain static math helpers, Unity's documented behaviour).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        /// <summary>
        /// This is always the smallest subnormal float here; Unity uses the smallest normal float
        /// on platforms that flush denormals to zero.
        /// </summary>
        public const float Epsilon = float.Epsilon;
        public const float Deg2Rad = MathF.PI * 2f / 360f;
        public const float Rad2Deg = 360f / (MathF.PI * 2f);

        public static float Abs(float f) => MathF.Abs(f);

        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        public static float Sin(float f) => MathF.Sin(f);
        public static float Floor(float f) => MathF.Floor(f);

        public static int FloorToInt(float f) => (int)MathF.Floor(f);

        // 1 for zero and positive values, -1 for negative ones.
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
    }
}
