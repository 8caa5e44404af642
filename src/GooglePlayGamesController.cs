using UnityEngine;

/// <summary>
/// Reports scores to and shows the leaderboard through the engine's Social API.
/// </summary>
public class GooglePlayGamesController {

    public static void AddScoreToLeaderBoard(string id, int score)
    {
        Social.ReportScore(score, id, success => Debug.Log("Score " + score + " reported to " + id + ": " + success));
    }

    public static void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }
}
