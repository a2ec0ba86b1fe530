/*
 * Jitters this object's local position, rotation and scale by adding a per-axis random offset
 * within plus or minus the matching range vector.
 */
using HyperCasual.Core.Data;
using UnityEngine;

namespace CoinRush.Components
{
    public class RandomizeTransformData : MonoBehaviour
    {
        public Vector3 PositionRange;
        public Vector3 RotationRange;
        public Vector3 ScaleRange;

        /// <summary>
        /// Adds to the current values rather than setting them, so repeated calls accumulate; it
        /// returns this for chaining.
        /// </summary>
        public RandomizeTransformData Initialize()
        {
            transform.localPosition += GenerateRandom(PositionRange);
            transform.localEulerAngles += GenerateRandom(RotationRange);
            transform.localScale += GenerateRandom(ScaleRange);
            return this;
        }

        private Vector3 GenerateRandom(Vector3 range)
        {
            return new Vector3(
                GenerateRandom(range.x),
                GenerateRandom(range.y),
                GenerateRandom(range.z));
        }

        private float GenerateRandom(float range)
        {
            // A range of 2 draws from the Interval -2 to 2, so a zero range adds zero spread for
            // that axis.
            return new Interval(-range, range).GetRandom();
        }
    }
}
