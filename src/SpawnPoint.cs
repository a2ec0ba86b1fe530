/*
 * Places coin spawn points on level surfaces and spawns a collectable coin at each.
 * SpawnPoint.Initialize parents the point to the spawn area's parent or to the surface hit by a
 * raycast, sets its height just above the hit point and records its grid row and column in a
 * SpawnPointData. Start then hides the reference image and creates the coin with the player coin's
 * material. SpawnPointData holds position, grid slot and owning area, and can be copied from
 * another instance.
 */
using UnityEngine;

[System.Serializable, ExecuteInEditMode]
public class SpawnPointData
{
    public Vector3 position;
    public SpawnArea parentSpawnArea;
    
    public Vector2 gridPosition;

    /// <summary>
    /// Copies field by field; parentSpawnArea is shared with the source, not duplicated.
    /// </summary>
    public SpawnPointData(SpawnPointData data)
    {
        position = data.position;
        gridPosition = data.gridPosition;
        parentSpawnArea = data.parentSpawnArea;
    }

    public void Init(Vector3 pos, Vector2 gridPos, SpawnArea spawnArea)
    {
        position = pos;
        gridPosition = gridPos;
        parentSpawnArea = spawnArea;
    }
}

public class SpawnPoint : MonoBehaviour
{
    public GameObject collectableCoinPrefab;

    public GameObject refImage;
    private CollectableCoin collectableCoin;

    private Vector3 collectableCoinBounds;

    [SerializeField]
    private SpawnArea parentSpawnArea;

    [SerializeField]
    private int row;
    [SerializeField]
    private int column;
    
    public SpawnPointData spawnPointData;
    
    void Awake()
    {
        
    }

    void Start()
    {
        // The reference image is hidden at runtime; its sprite still defines the size reported by
        // GetCollectableCoinBounds.
        refImage.SetActive(false);
        collectableCoin = Utils
            .SpawnObject(collectableCoinPrefab, transform)
            .GetComponent<CollectableCoin>();
        collectableCoin.Initialize(
            transform.position, 
            Coin.Instance.MaterialAndMeshHolder.GetComponent<MeshRenderer>().material, 
            this);
    }

    public void Initialize(Vector3 position, RaycastHit hit, SpawnArea parentSpawnArea, int row, int column)
    {
        // The world rotation is captured before reparenting and then assigned as the local
        // rotation under the new parent.
        var rotation = this.transform.rotation;
        
        if (parentSpawnArea.isHelperFloor)
        {
            transform.SetParent(parentSpawnArea.transform.parent);
        }
        else
        {
            transform.SetParent(hit.transform);
        }
        
        this.transform.localRotation = rotation;

        // Only the height comes from the raycast hit, placed 0.8 units above the hit point; x and
        // z come from the given position.
        transform.position = new Vector3(position.x, hit.point.y + 0.8f, position.z);
        
        this.parentSpawnArea = parentSpawnArea;
        this.row = row;
        this.column = column;

        // Grid position is stored as (row, column), matching GetGridPos.
        spawnPointData.Init(transform.position, new Vector2(row, column), parentSpawnArea);
    }
    
    public Vector3 GetCollectableCoinBounds()
    {
        // Extents are half the sprite's size on each axis.
        return refImage.GetComponent<SpriteRenderer>().bounds.extents;
    }
    
    
    public Vector2 GetGridPos()
    {
        return new Vector2(row, column);
    }

    public SpawnPointData GetSpawnPointData()
    {
        return spawnPointData;
    }
    
    public void RemoveFromSpawnArea()
    {
        // A point that was never given a spawn area is left alone.
        if(parentSpawnArea != null)
            parentSpawnArea.RemoveSpawnPoint(this);
    }
}
