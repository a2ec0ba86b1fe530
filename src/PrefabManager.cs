/*
 * Spawns its prefab under itself on every enable and destroys the last spawned instance on
 * destruction.
 */
using UnityEngine;

public class PrefabManager : MonoBehaviour
{
    public GameObject prefab;

    public GameObject localObject;
    
    private void OnEnable()
    {
        localObject = Utils.SpawnObject(prefab, transform);
    }

    private void OnDestroy()
    {
        Destroy(localObject.gameObject);
    }
}
