/*
 * Declares an empty component with no fields or methods.
 */
using UnityEngine;

namespace CoinRush.Components
{
    public class SegmentFloor : MonoBehaviour
    {
    }
}
