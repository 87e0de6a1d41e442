/*
 * Exposes the start, end and leave game events as parameterless instance methods that only raise
 * them through Events.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour
{
    public void StartGameEvent()
    {
        Events.StartGame();
    }

    public void EndGameEvent()
    {
        Events.EndGame();
    }

    public void LeaveGameEvent()
    {
        Events.LeaveGame();
    }
}
