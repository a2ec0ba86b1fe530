/*
 * Declares a component type with no members of its own, adding nothing beyond MonoBehaviour.
 */
using CoinRush.Components.ABTest;
using HyperCasual.Data;
using UnityEngine;

namespace CoinRush.Components
{
    public class SegmentStart : MonoBehaviour
    {
     
    }
}
