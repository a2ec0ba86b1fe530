using UnityEngine;
using HyperCasual.Extensions;

namespace CoinRush.Components.SegmentComponents
{
    /// <summary>
    /// Custom component for faded obstacles in segments
    /// </summary>
    public class FadedObstacle : MonoBehaviour
    {

    }
}
