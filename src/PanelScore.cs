/*
 * Writes the current score to both the running and the final score texts, and the top score to its
 * own text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelScore : MonoBehaviour
{
    public Text topScore;
    public Text currentScore;
    public Text finalScore;

    public void UpdateTextScore(int currentScoreValue, int topScoreValue)
    {
        currentScore.text = currentScoreValue.ToString();
        finalScore.text = currentScore.text;
        topScore.text = topScoreValue.ToString();
    }
}
