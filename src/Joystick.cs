using UnityEngine;

/// <summary>
/// Drag stick: the finger's position when the stick is anchored is its centre, and
/// MoveVecNormal is the drag from there over DragRadius pixels, each axis clamped to -1..1.
/// It ignores the finger while disconnected.
/// </summary>
public class Joystick : MonoBehaviour
{
    public static Joystick Instance { get; private set; }

    public float DragRadius = 150f;

    public bool Connected { get; private set; }

    public Vector2 MoveVecNormal { get; private set; }

    private Vector3 origin;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        InputListener.TouchScreen += InputListener_TouchScreen;
        InputListener.TouchMoved += InputListener_TouchMoved;
        InputListener.TouchReleased += InputListener_TouchReleased;
    }

    private void OnDisable()
    {
        InputListener.TouchScreen -= InputListener_TouchScreen;
        InputListener.TouchMoved -= InputListener_TouchMoved;
        InputListener.TouchReleased -= InputListener_TouchReleased;
    }

    public Joystick Connect()
    {
        Debug.Log("Joystick::Connecting");
        Connected = true;
        return this;
    }

    public void Disconnect()
    {
        Debug.Log("Joystick::Disconnecting");
        Connected = false;
        MoveVecNormal = Vector2.zero;
    }

    /// <summary>
    /// Anchors the stick where the finger is now, so steering starts from straight ahead. The
    /// argument is ignored: callers anchor with Vector3.zero.
    /// </summary>
    public void InputListener_TouchScreen(Vector3 position)
    {
        if (!Connected)
            return;

        origin = Input.mousePosition;
        MoveVecNormal = Vector2.zero;
    }

    private void InputListener_TouchMoved(Vector3 position)
    {
        if (!Connected)
            return;

        float radius = Mathf.Max(DragRadius, 1f);

        MoveVecNormal = new Vector2(
            Mathf.Clamp((position.x - origin.x) / radius, -1f, 1f),
            Mathf.Clamp((position.y - origin.y) / radius, -1f, 1f));
    }

    private void InputListener_TouchReleased(Vector3 position)
    {
        MoveVecNormal = Vector2.zero;
    }
}
