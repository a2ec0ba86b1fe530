// Stand-in for the HyperCasual framework's Transform extensions.
using UnityEngine;

namespace HyperCasual.Extensions
{
    public static class TransformExtensions
    {
        public static Transform SetLocalPositionZ(this Transform target, float z)
        {
            Vector3 position = target.localPosition;
            position.z = z;
            target.localPosition = position;
            return target;
        }

        public static Transform SetGlobalPosition(this Transform target, Vector3 position)
        {
            target.position = position;
            return target;
        }
    }
}
