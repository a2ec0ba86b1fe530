using System;
using UnityEngine;

/// <summary>
/// Reads the finger (mouse button 0) each frame and reports where it goes down, moves while
/// held, and comes up.
/// </summary>
public class InputListener : MonoBehaviour
{
    /// <summary>
    /// True while the finger is down.
    /// </summary>
    public static bool mouseDown;

    public static event Action<Vector3> TouchScreen = delegate { };
    public static event Action<Vector3> TouchMoved = delegate { };
    public static event Action<Vector3> TouchReleased = delegate { };

    private void Awake()
    {
        mouseDown = false;
    }

    private void Update()
    {
        Vector3 position = Input.mousePosition;

        if (Input.GetMouseButtonDown(0))
        {
            mouseDown = true;
            TouchScreen(position);
        }
        else if (Input.GetMouseButton(0))
        {
            mouseDown = true;
            TouchMoved(position);
        }

        if (Input.GetMouseButtonUp(0))
        {
            mouseDown = false;
            TouchReleased(position);
        }
        else if (!Input.GetMouseButton(0))
        {
            mouseDown = false;
        }
    }
}
