using UnityEngine;

/// <summary>
/// Runs in edit mode too, so disabling this component removes its spawn point from the parent area.
/// </summary>
[ExecuteInEditMode]
public class SpawnPointChecker : MonoBehaviour
{
	public SpawnArea parentSpawnArea;
	public SpawnPoint spawnPoint;

	private void OnDisable ()
	{
		parentSpawnArea.RemoveSpawnPoint(spawnPoint);
	}
}
