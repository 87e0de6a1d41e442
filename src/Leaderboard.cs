/*
 * Uses Unity's Social API. With an authenticated user it opens the leaderboard UI; otherwise it
 * only starts sign-in and logs the outcome.
 */
using UnityEngine;

/// <summary>
/// Signs in if needed; when signed in it shows the leaderboard.
/// </summary>
public class Leaderboard : MonoBehaviour
{
    public void ShowLeaderboard()
    {
        if (Social.localUser.authenticated)
        {
            Debug.LogWarning("Authenticated, requesting leaderboard");
            Debug.LogWarning("Show Leaderboard");
            Social.ShowLeaderboardUI();
        }
        else
        {
            // The callback only logs, so after a successful sign-in the board opens on the next
            // call.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.LogWarning("Login successful!");
                }
                else
                {
                    Debug.LogWarning("Failed to sign in with Google Play Games.");
                }
            });
        }
    }
}
