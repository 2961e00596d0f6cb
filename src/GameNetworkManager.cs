using UnityEngine;

/// <summary>
/// Games service calls: the score leaderboard and the achievements screen.
/// </summary>
public class GameNetworkManager
{
    private const string LEADERBOARD_POPOSCORE = "POPOScore";

    public static void submitScore(int _score)
    {
        Social.ReportScore(_score, LEADERBOARD_POPOSCORE, (bool success) => {
            Debug.Log("Submit Score " + _score + " : " + success);
        });
    }

    public static void showLeaderBoard_POPOScore()
    {
        Social.ShowLeaderboardUI();
    }

    public static void showAchievements()
    {
        Social.ShowAchievementsUI();
    }
}
