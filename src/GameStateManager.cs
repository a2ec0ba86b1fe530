using UnityEngine;

/// <summary>
/// Game state of the endless mode: segments are generated only while in Play.
/// </summary>
public class GameStateManager : MonoBehaviour
{
    public enum State { Play, GameOver }

    public static GameStateManager gameStateManager;

    public State state = State.Play;

    private void Awake()
    {
        gameStateManager = this;
    }

    public void EndGame()
    {
        Debug.Log("GameStateManager::Ending Game");
        state = State.GameOver;
    }
}
