using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A rectangle of coin places over a segment: spawnRows rows along its forward axis, each of
/// spawnColumns cells across. It announces itself when enabled; when told how many coins to
/// spawn it raycasts its grid down onto the track, makes a SpawnPoint on every cell with ground
/// below, and activates one point per row that CoinSpawnManager picks, which spawns the coin.
/// </summary>
public class SpawnArea : MonoBehaviour
{
    public static event Action<SpawnArea> AnnounceSpawnArea = delegate { };

    public int spawnRows = 5;
    public int spawnColumns = 3;

    // Size of the grid: width across, length along the forward axis, both centred on the area.
    public float width = 4f;
    public float length = 10f;

    // Height above the area from which the rays are cast down.
    public float rayHeight = 5f;

    public GameObject spawnPointPrefab;

    /// <summary>
    /// The area's own collider is a helper surface that only gives the rays something to hit;
    /// it is switched off once the points are placed.
    /// </summary>
    public bool isHelperFloor;

    public int coinsToSpawn;

    private float weight;
    private CoinSpawnManager spawnManager;
    private readonly List<List<SpawnPoint>> spawnPoints = new List<List<SpawnPoint>>();
    private bool pointsGenerated;

    private void OnEnable()
    {
        Debug.LogFormat("SpawnArea::Announcing::{0}", name);
        AnnounceSpawnArea(this);
    }

    public void SetWeight(float value)
    {
        weight = value;
    }

    public float GetWeight()
    {
        return weight;
    }

    public void SetSpawnAmount(int amount)
    {
        coinsToSpawn = amount;
    }

    /// <summary>
    /// Puts coins on up to amount rows, in row order, at the column CoinSpawnManager picks for
    /// each row; rows without ground below give none.
    /// </summary>
    public void SpawnPoints(int amount)
    {
        if (!pointsGenerated)
            GenerateSpawnPoints();

        List<SpawnPointData> selected = spawnManager.GetSpawnList();

        if (selected.Count < amount)
            Debug.LogWarningFormat("SpawnArea::{0}::Only {1} of {2} coins fit", name, selected.Count, amount);

        for (int i = 0; i < selected.Count && i < amount; i++)
        {
            SpawnPoint point = FindSpawnPoint(selected[i].gridPosition);

            if (point != null)
                point.gameObject.SetActive(true);
        }
    }

    public void RemoveSpawnPoint(SpawnPoint point)
    {
        if (point == null)
            return;

        foreach (var row in spawnPoints)
        {
            if (row.Remove(point))
            {
                if (spawnManager != null)
                    spawnManager.GenerateSpawnTable(spawnPoints, spawnRows, spawnColumns);

                return;
            }
        }
    }

    private SpawnPoint FindSpawnPoint(Vector2 gridPosition)
    {
        foreach (var row in spawnPoints)
        {
            foreach (var point in row)
            {
                if (point != null && point.GetGridPos() == gridPosition)
                    return point;
            }
        }

        return null;
    }

    /// <summary>
    /// Points are made inactive so only the selected ones start and spawn a coin.
    /// </summary>
    private void GenerateSpawnPoints()
    {
        Debug.LogFormat("SpawnArea::Generating Spawn Points::{0}", name);

        pointsGenerated = true;
        spawnPoints.Clear();

        spawnManager = GetComponent<CoinSpawnManager>();

        if (spawnManager == null)
            spawnManager = gameObject.AddComponent<CoinSpawnManager>();

        for (int row = 0; row < spawnRows; row++)
        {
            var rowPoints = new List<SpawnPoint>();
            spawnPoints.Add(rowPoints);

            for (int column = 0; column < spawnColumns; column++)
            {
                Vector3 position = GetCellPosition(row, column);
                RaycastHit hit;

                if (!FindGround(position, out hit))
                    continue;

                rowPoints.Add(CreateSpawnPoint(position, hit, row, column));
            }
        }

        spawnManager.GenerateSpawnTable(spawnPoints, spawnRows, spawnColumns);

        if (isHelperFloor)
        {
            foreach (var helper in GetComponents<Collider>())
                helper.enabled = false;
        }
    }

    /// <summary>
    /// Cell centres, row 0 at the back edge and column 0 at the left edge, at the rays' height.
    /// </summary>
    private Vector3 GetCellPosition(int row, int column)
    {
        float x = -width * 0.5f + (column + 0.5f) * width / spawnColumns;
        float z = -length * 0.5f + (row + 0.5f) * length / spawnRows;

        return transform.position + transform.right * x + transform.forward * z + Vector3.up * rayHeight;
    }

    /// <summary>
    /// Looks straight down past triggers and the player for a surface; a cell over an obstacle
    /// has no ground.
    /// </summary>
    private bool FindGround(Vector3 origin, out RaycastHit hit)
    {
        for (int tries = 0; tries < 10; tries++)
        {
            if (!Physics.Raycast(new Ray(origin, Vector3.down), out hit))
                return false;

            Collider surface = hit.collider;

            if (surface.isTrigger || surface.CompareTag("Player"))
            {
                origin = hit.point + Vector3.down * 0.01f;
                continue;
            }

            return !surface.CompareTag("Enemy");
        }

        hit = default(RaycastHit);
        return false;
    }

    private SpawnPoint CreateSpawnPoint(Vector3 position, RaycastHit hit, int row, int column)
    {
        GameObject entity = Instantiate(spawnPointPrefab);
        entity.name = string.Format("{0} [{1},{2}]", spawnPointPrefab.name, row, column);

        SpawnPoint point = entity.GetComponent<SpawnPoint>();

        // A checker removes its point from the area when disabled, so it is pointed at this
        // area before the point is put to sleep.
        foreach (var checker in entity.GetComponentsInChildren<SpawnPointChecker>(true))
        {
            checker.parentSpawnArea = this;
            checker.spawnPoint = point;
        }

        entity.SetActive(false);
        point.Initialize(position, hit, this, row, column);

        return point;
    }
}
