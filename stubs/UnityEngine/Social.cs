// Stand-in for UnityEngine.Social (the platform's leaderboards and achievements): logs and answers.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName => "Player";

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("Social: signed in as " + userName);
                callback?.Invoke(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ShowLeaderboardUI() => Debug.Log("Social: leaderboard");
        public static void ShowAchievementsUI() => Debug.Log("Social: achievements");

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: score " + score + " to " + board);
            callback?.Invoke(localUser.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: achievement " + achievementID + " " + progress + "%");
            callback?.Invoke(localUser.authenticated);
        }
    }
}
