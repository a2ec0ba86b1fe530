// Stand-in for the HyperCasual framework's component logging extensions.
using UnityEngine;

namespace HyperCasual.Extensions.ComponentExtensions
{
    public static class LogExtensions
    {
        public static T LogAwake<T>(this T target) where T : Component
        {
            Debug.LogFormat("{0}::Waking Up", target.GetType().Name);
            return target;
        }

        public static T LogInitialize<T>(this T target) where T : Component
        {
            Debug.LogFormat("{0}::Initializing", target.GetType().Name);
            return target;
        }
    }
}
