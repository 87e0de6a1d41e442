/*
 * Switches between the menu, game and end-game panels as the shared game events arrive, so each
 * event leaves exactly one of the three panels active.
 */
using UnityEngine;

public class ActivePanel : MonoBehaviour
{
    public GameObject panelMenu;
    public GameObject panelGame;
    public GameObject panelEndGame;

    /// <summary>
    /// These subscriptions are paired with the removals in OnDisable, so a disabled or destroyed
    /// panel switcher stops being called by the static events.
    /// </summary>
    private void OnEnable()
    {
        Events.OnGameStart += StartGame;
        Events.OnGameEnd += EndGame;
        Events.OnGameLeave += LeaveGame;
    }
    private void OnDisable()
    {
        Events.OnGameStart -= StartGame;
        Events.OnGameEnd -= EndGame;
        Events.OnGameLeave -= LeaveGame;
    }


    private void StartGame()
    {
        panelGame.SetActive(true);
        panelMenu.SetActive(false);
        panelEndGame.SetActive(false);
    }

    private void EndGame()
    {
        panelGame.SetActive(false);
        panelMenu.SetActive(false);
        panelEndGame.SetActive(true);
    }

    private void LeaveGame()
    {
        panelGame.SetActive(false);
        panelMenu.SetActive(true);
        panelEndGame.SetActive(false);
    }
}
