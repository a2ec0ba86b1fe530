using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Takes an instance of prefab from SimplePool and puts it under parent, named after the
    /// prefab. worldPositionStays keeps the prefab's world pose; otherwise the prefab's local pose
    /// is applied under the parent.
    /// </summary>
    public static GameObject SpawnObject(GameObject prefab, Transform parent, bool worldPositionStays = false)
    {
        return SimplePool.Spawn(prefab, parent, worldPositionStays);
    }

    /// <summary>
    /// A random offset between -mod and mod.
    /// </summary>
    public static float RandomMod(float mod)
    {
        return Random.Range(-mod, mod);
    }

    public static Vector3 RandomModVector(Vector3 mod)
    {
        return new Vector3(RandomMod(mod.x), RandomMod(mod.y), RandomMod(mod.z));
    }

    /// <summary>
    /// Returns every listed object to its pool and empties the list.
    /// </summary>
    public static void DespawnList<T>(List<T> list) where T : Component
    {
        foreach (var item in list)
        {
            if (item != null)
                SimplePool.Despawn(item.gameObject);
        }

        list.Clear();
    }
}
