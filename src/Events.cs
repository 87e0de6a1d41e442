/*
 * Static event hub that separates senders from listeners. Each event has its own delegate type, a
 * static event and a raise method. The raise method calls the subscribers only when at least one
 * is attached, so raising an event with no listeners does nothing instead of throwing. The
 * listeners shown add their handlers in OnEnable and remove them in OnDisable.
 */
using UnityEngine;

public static class Events
{
    public delegate void FigurePlaced(Figure figure, Vector2[] placePosition);
    public static event FigurePlaced OnFigurePlaced;
    /// <summary>
    /// Raised after a figure is placed; Level uses it to update the figure slots and check the
    /// board.
    /// </summary>
    public static void PlaceFigure(Figure figure, Vector2[] placePosition)
    {
        if (OnFigurePlaced != null)
            OnFigurePlaced(figure, placePosition);
    }

    public delegate void NodesClear();
    public static event NodesClear OnNodesClear;
    public static void ClearNodes()
    {
        if (OnNodesClear != null)
            OnNodesClear();
    }

    public delegate void ScoreIncrease(int value);
    public static event ScoreIncrease OnScoreIncrease;
    public static void AddToScore(int value)
    {
        if (OnScoreIncrease != null)
            OnScoreIncrease(value);
    }

    public delegate void GameStart();
    public static event GameStart OnGameStart;
    public static void StartGame()
    {
        if (OnGameStart != null)
            OnGameStart();
    }

    public delegate void GameEnd();
    public static event GameEnd OnGameEnd;
    public static void EndGame()
    {
        if (OnGameEnd != null)
            OnGameEnd();
    }

    public delegate void GameLeave();
    public static event GameLeave OnGameLeave;
    public static void LeaveGame()
    {
        if (OnGameLeave != null)
            OnGameLeave();
    }

    public delegate void SettingsSFX(bool enabled);
    public static event SettingsSFX OnSFXSettings;
    public static void ChangeSFXSettings(bool enabled)
    {
        if (OnSFXSettings != null)
            OnSFXSettings(enabled);
    }
}
