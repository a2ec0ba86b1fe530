/*
 * Empty component with no members; it adds only its type.
 */
using UnityEngine;

namespace CoinRush.Components
{
    public class SegmentEnd : MonoBehaviour
    {
        
    }
}
