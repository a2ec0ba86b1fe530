// Stand-in for the HyperCasual framework's Color extensions.
using UnityEngine;

namespace HyperCasual.Extensions
{
    public static class ColorExtensions
    {
        public static Color SetAlpha(this Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }
    }
}
