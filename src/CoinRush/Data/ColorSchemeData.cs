/*
 * Asset created from the [Coin Rush] menu. It holds one scheme's obstacle and floor materials plus
 * its fog and background colors.
 */
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Data
{
    [CreateAssetMenu(fileName = "ColorScheme.asset", menuName = "[Coin Rush]/Color Scheme")]
    public class ColorSchemeData : ScriptableObject
    {
        public Material ObstacleMaterial;
        public Material FloorMaterial;

        public Color FogColor;
        public Color BackgroundColor;
    }
}
