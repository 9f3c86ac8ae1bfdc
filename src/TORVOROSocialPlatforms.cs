using UnityEngine;

/// <summary>
/// The platform's social services: leaderboard, achievements, saving the game.
/// </summary>
public class TORVOROSocialPlatforms : MonoBehaviour
{
    public static void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    public static void ShowAchievmentsUI()
    {
        Social.ShowAchievementsUI();
    }

    public static void AddScoreToLeaderboard(string id, long score)
    {
        Social.ReportScore(score, id, success => { });
    }

    public void SaveData()
    {
        PlayerInformationStatic.SaveLocal();
    }
}
