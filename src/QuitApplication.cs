/*
 * Quits the application whenever OnApplicationQuit is invoked, such as from a UI event.
 */
using UnityEngine;

public class QuitApplication : MonoBehaviour
{
    public void OnApplicationQuit()
    {
        Application.Quit();
    }
}
