/*
 * Spins a coin and removes it on player contact: Initialize sets the child body's material and
 * position and turns on spinning, Update then turns the whole object each frame, and a trigger hit
 * from a Player-tagged collider destroys it.
 */
using UnityEngine;

public class CollectableCoin : MonoBehaviour
{
    public GameObject collectableCoinBody;
    
    private MeshRenderer collectableCoinMesh;
    private Vector3 position;
    private SpawnPoint spawnPoint;
    
    private int rotationsPerMinute = 10;

    private bool isRotating;

    public void Initialize(Vector3 position, Material material, SpawnPoint spawnPoint) {
        collectableCoinMesh = collectableCoinBody.GetComponent<MeshRenderer>();
        collectableCoinMesh.material = material;

        this.position = position;
        this.spawnPoint = spawnPoint;
        collectableCoinBody.transform.position = position;
        StartRotation();
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            Destroy(gameObject);
        }
    }
    
    private void StartRotation()
    {
        isRotating = true;
    }
    

    // Update is called once per frame
    void Update()
    {
        if (isRotating)
        {
            // Each rotation per minute is six degrees per second, since a turn is 360 degrees, so
            // 10 gives 60 degrees each second.
            transform.Rotate(0f, (6f * rotationsPerMinute) * Time.deltaTime, 0f);
        }   
    }
}
