/*
 * Runs a game round. It builds the board and figures on the start event and tears them down on the
 * leave event, and it keeps the score. After each placement it clears full lines, refills the
 * three figure slots once all are used, and ends the game when no remaining figure fits. Spawner
 * fills the three-slot array, and this class empties each slot as its figure is placed. Scores and
 * achievements go to the platform through Unity's Social API when the user is signed in.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public Spawner spawner;
    public Field field;
    public PanelScore panelScore;

    Figure[] spawnedFigures = new Figure[3];

    int score;

    void OnEnable()
    {
        Events.OnFigurePlaced += FigurePlaced;
        Events.OnScoreIncrease += UpdateScore;
        Events.OnGameStart += StartGame;
        Events.OnGameLeave += DestroyField;
    }
    void OnDisable()
    {
        Events.OnFigurePlaced -= FigurePlaced;
        Events.OnScoreIncrease -= UpdateScore;
        Events.OnGameStart -= StartGame;
        Events.OnGameLeave -= DestroyField;

    }

    void UpdateScore(int value)
    {
        score += value;

        // Each achievement is reported once the round score reaches its threshold while the stored
        // top score is still at or below that threshold.
        if (PrefsManager.TopScore <= 1000 && Social.localUser.authenticated && score >= 1000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_1000", 100.0f, (bool success) => {
               
            });
        }

        if (PrefsManager.TopScore <= 2500 && Social.localUser.authenticated && score >= 2500)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_2500", 100.0f, (bool success) => {
                
            });
        }
        if (PrefsManager.TopScore <= 5000 && Social.localUser.authenticated && score >= 5000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_5000", 100.0f, (bool success) => {
                
            });
        }
        if (PrefsManager.TopScore <= 10000 && Social.localUser.authenticated && score >= 10000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_10000", 100.0f, (bool success) => {
                
            });
        }

        if (PrefsManager.TopScore <= 20000 && Social.localUser.authenticated && score >= 20000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_20000", 100.0f, (bool success) => {
               
            });
        }

        // The setter keeps only larger values, so this never lowers the saved best.
        PrefsManager.TopScore = score;

        panelScore.UpdateTextScore(score, PrefsManager.TopScore);
    }

    void FigurePlaced(Figure figure, Vector2[] placePosition)
    {
        for (int i = 0; i < spawnedFigures.Length; i++)
        {
            if (spawnedFigures[i] == figure)
            {
                spawnedFigures[i] = null;
            }
        }
        // Counts how many of the three slots still hold a figure; zero triggers a refill below.
        spawner.figuresCount--;

        field.CheckForVerticalRows();
        field.CheckForHorizontalRows();

        // Both checks flag their lines before this event clears them. A cell on both a full row
        // and a full column is cleared only once, and the freed cells count in the space check
        // below.
        Events.ClearNodes();

        // This check runs before the refill. With figures left, none of them fitting ends the
        // game. With no figures left the check passes, and the new figures are spawned and then
        // tested.
        if (!CheckForSpace())
        {
            Debug.Log("End Game");
            EndGame();
            return;
        }

        if (spawner.figuresCount == 0)
        {
            spawner.SpawnNewFigures(spawnedFigures);
        }

        if (!CheckForSpace())
        {
            Debug.Log("End Game");
            EndGame();
            return;
        }

    }

    bool CheckForSpace()
    {
        // An all-empty slot array counts as having space, because the slots are about to be
        // refilled.
        bool noFigures = true;
        for (int i = 0; i < spawnedFigures.Length; i++)
        {
            if (spawnedFigures[i] != null)
            {
                noFigures = false;
                if (field.CheckForSpace(spawnedFigures[i].points))
                {
                    return true;
                }
            }
        }
        if (noFigures)
        {
            return true;
        }
        return false;
    }

    void StartGame()
    {
        score = 0;
        // Adding zero goes through UpdateScore, so the score panel shows 0 when a round starts.
        Events.AddToScore(0);
        field.CreateEmptyField();
        spawner.SpawnNewFigures(spawnedFigures);
    }

    void EndGame()
    {
        Events.EndGame();

        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, "LEADERBOARD_ID", (bool success) => {
                 if (success)
                    Debug.Log("Score Updated");
                else
                    Debug.Log("Score NOT Updated");
            });
        }
    }

    void DestroyField()
    {
        field.DestroyField();
        foreach (var figure in spawnedFigures)
        {
            if (figure != null) Destroy(figure.gameObject);
        }
    }
}
