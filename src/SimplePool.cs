using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps, per prefab, the inactive instances that were despawned, and hands them out again
/// before instantiating new ones.
/// </summary>
public static class SimplePool
{
    private static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> prefabOfInstance = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(GameObject prefab, Transform parent, bool worldPositionStays)
    {
        GameObject instance = null;

        if (pools.TryGetValue(prefab, out var pool))
        {
            // Pooled instances destroyed in the meantime are dropped.
            while (pool.Count > 0 && instance == null)
                instance = pool.Pop();
        }

        if (instance == null)
        {
            instance = Object.Instantiate(prefab);
            prefabOfInstance[instance] = prefab;
        }

        instance.name = prefab.name;
        instance.transform.SetParent(parent, worldPositionStays);

        if (worldPositionStays)
        {
            instance.transform.position = prefab.transform.position;
            instance.transform.rotation = prefab.transform.rotation;
        }
        else
        {
            instance.transform.localPosition = prefab.transform.localPosition;
            instance.transform.localRotation = prefab.transform.localRotation;
        }

        instance.transform.localScale = prefab.transform.localScale;

        if (!instance.activeSelf)
            instance.SetActive(true);

        return instance;
    }

    /// <summary>
    /// Deactivates a spawned instance and keeps it for reuse; an object that did not come from
    /// the pool is destroyed instead.
    /// </summary>
    public static void Despawn(GameObject instance)
    {
        if (instance == null)
            return;

        if (!prefabOfInstance.TryGetValue(instance, out var prefab) || prefab == null)
        {
            Debug.LogFormat("SimplePool::Destroying Unpooled::{0}", instance.name);
            prefabOfInstance.Remove(instance);
            Object.Destroy(instance);
            return;
        }

        if (!pools.TryGetValue(prefab, out var pool))
        {
            pool = new Stack<GameObject>();
            pools[prefab] = pool;
        }

        if (pool.Contains(instance))
            return;

        instance.SetActive(false);
        pool.Push(instance);
    }
}
