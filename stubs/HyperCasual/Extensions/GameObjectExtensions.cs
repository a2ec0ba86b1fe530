// Stand-in for the HyperCasual framework's GameObject and Component extensions.
using UnityEngine;

namespace HyperCasual.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Sets the object's own active state and returns it; a missing object is skipped.
        /// </summary>
        public static GameObject SetActiveState(this GameObject target, bool value)
        {
            if (target != null && target.activeSelf != value)
                target.SetActive(value);

            return target;
        }

        public static GameObject SetActiveSelf(this GameObject target, bool value)
        {
            target.SetActive(value);
            return target;
        }

        /// <summary>
        /// Calls Initialize on every IInitializable in the hierarchy, inactive ones included.
        /// </summary>
        public static GameObject InitializeAll(this GameObject target)
        {
            foreach (var initializable in target.GetComponentsInChildren<HyperCasual.Data.IInitializable>(true))
                initializable.Initialize();

            return target;
        }

        public static GameObject SetName(this GameObject target, string name)
        {
            target.name = name;
            return target;
        }

        public static T SetName<T>(this T target, string name) where T : Component
        {
            target.gameObject.name = name;
            return target;
        }
    }
}
