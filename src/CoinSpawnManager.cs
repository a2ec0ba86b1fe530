using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class CoinSpawnManager : MonoBehaviour
{
    [SerializeField] private List<SpawnPointData> allSpawnPoints;
    [SerializeField] private List<bool> spawnTable;
    [SerializeField] private int rows;
    [SerializeField] private int columns;
    [SerializeField] private bool randomizeFromWholeArea;
    
    /// <summary>
    /// Cells are stored row-major: index = column + row * columns, e.g. columns 5 and grid position
    /// (2,3) give 2*5+3 = 13.
    /// </summary>
    public void GenerateSpawnTable(List<List<SpawnPoint>> spawnPoints, int rows, int columns)
    {
        spawnTable.Clear();
        allSpawnPoints.Clear();
        this.rows = rows;
        this.columns = columns;

        // Every cell starts unavailable; only cells that have a spawn point are set true below.
        for (int i = 0; i < rows * columns; i++)
        {
            spawnTable.Add(false);
        }

        for (int i = 0; i < spawnPoints.Count; i++)
        {
            for (int j = 0; j < spawnPoints[i].Count; j++)
            {
                SpawnPointData newPoint = new SpawnPointData(spawnPoints[i][j].GetSpawnPointData());
                allSpawnPoints.Add(spawnPoints[i][j].GetSpawnPointData());
                // Grid x is the row and y is the column. The index must be below rows * columns or
                // the assignment throws.
                var cellIndex = (int)(spawnPoints[i][j].GetGridPos().y + spawnPoints[i][j].GetGridPos().x * columns);
                spawnTable[cellIndex] = true;
            }
        }
    }

    public List<SpawnPointData> GetAllSpawnPoints()
    {
        return allSpawnPoints;
    }
    
    //Select one valid position from each row, then find its spawnpoint from the list of spawnPoints
    public List<SpawnPointData> GetSpawnList()
    {
        List<SpawnPointData> resultList = new List<SpawnPointData>();
        List<List<int>> tempColumns = new List<List<int>>(); // Holds the valid column positions of each row
        List<Vector2> validPositions = new List<Vector2>();//Holds all valid gridPositions, each represented as a Vector2
        int currentRow = 0;
        
        //fill the list with rows
        for (int i = 0; i <= rows; i++)
        {
            tempColumns.Add(new List<int>());
        }

        //Iterate over the bool list and add the true values into tempColumns
        for (int i = 0; i < spawnTable.Count; i++)
        {
            // Integer division already floors, e.g. i 13 with columns 5 gives row 2.
            currentRow = (int)Mathf.Floor(i / columns);
            if (spawnTable[i])
            {
                // Column within the row: 13 - 2*5 = 3.
                int column = i - (currentRow * columns);
                tempColumns[currentRow].Add(column);
            }
        }
        
        //Select one valid position from each row of tempColumns
        for (int i = 0; i < tempColumns.Count; i++)
        {
            // The int overload excludes the upper bound, so rand is always a valid index when the
            // row is non-empty.
            int rand = UnityEngine.Random.Range(0, tempColumns[i].Count);
            // Rows with no available cell add nothing, so the result can hold fewer entries than
            // there are rows.
            if (tempColumns[i].Count > 0)
            {
                // The (row, column) order matches the gridPosition layout used in
                // GenerateSpawnTable.
                validPositions.Add(new Vector2(i ,tempColumns[i][rand]));   
            }
        }
        
        //Match all valid positions to their spawnPoints
        for (int i = 0; i < validPositions.Count; i++)
        {
            for (int j = 0; j < allSpawnPoints.Count; j++)
            {
                if (allSpawnPoints[j].gridPosition == validPositions[i])
                {
                    resultList.Add(allSpawnPoints[j]);
                    Debug.Log("Found Match!");
                    // Only the first spawn point with that grid position is taken.
                    break;
                }
            }
        }
        return resultList;
    }
}
