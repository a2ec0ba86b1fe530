using UnityEngine;

/// <summary>
/// Camera setup values that CameraController.SetParams copies into the virtual camera.
/// </summary>
public class DataHolder : MonoBehaviour
{
    public static DataHolder Data { get; private set; }

    public float CameraFOV = 60f;
    public float CameraXpos = 0f;
    public float CameraYpos = 6f;
    public float CameraZpos = -10f;
    public float playerX = 0.5f;
    public float playerY = 0.5f;

    private void Awake()
    {
        Data = this;
    }
}
