// Stand-in for UnityEngine.Social (the platform's leaderboards and achievements): logs and answers.
using System;

namespace UnityEngine
{
    public static class Social
    {
        public static void ShowLeaderboardUI() => Debug.Log("Social: leaderboard");
        public static void ShowAchievementsUI() => Debug.Log("Social: achievements");

        // Nobody signs in, so the score is not taken.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: score " + score + " to " + board);
            callback?.Invoke(false);
        }
    }
}
