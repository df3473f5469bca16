/*
 * Sends a score to the leaderboard named by the serialized leaderboardId and logs a warning when
 * the report fails.
 */
using UnityEngine;

public class PlayService : MonoBehaviour
{
    [SerializeField]
    private string leaderboardId;

    public void enterScore(int score)
    {
        Social.ReportScore(score, leaderboardId, (bool success) => {
            if (!success) Debug.LogWarning("PlayService: score not reported");
        });
    }
}
