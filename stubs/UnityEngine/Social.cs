// Stand-in for the Unity engine (not rebuilt): Unity's Social API (Game Center / Play Games sign-in); the local platform
// authenticates its user and records the scores, achievement progress and screens asked for.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public partial class LocalUser : ILocalUser
    {
        public string userName { get; private set; }
        public string id { get; private set; }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            userName = Environment.UserName;
            id = "0";
            if (callback != null) callback(true);
        }
    }

    // The platform active by default (other platforms may derive from it); a report made before the user signs in fails.
    public partial class Local : ISocialPlatform
    {
        readonly LocalUser m_LocalUser = new LocalUser();
        public ILocalUser localUser => m_LocalUser;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (m_LocalUser.authenticated) Social.ReportedScores.Add(new KeyValuePair<string, long>(board, score));
            if (callback != null) callback(m_LocalUser.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (m_LocalUser.authenticated) Social.ReportedProgress.Add(new KeyValuePair<string, double>(achievementID, progress));
            if (callback != null) callback(m_LocalUser.authenticated);
        }

        public void ShowAchievementsUI() => Social.AchievementsUIShown++;
        public void ShowLeaderboardUI() => Social.LeaderboardUIShown++;
    }
}

namespace UnityEngine
{
    public static partial class Social
    {
        static ISocialPlatform s_Active;
        /// <summary>
        /// In this stub, Active falls back to the Local platform wherever it runs, whereas Unity
        /// picks the platform's own default (Game Center on iOS).
        /// </summary>
        public static ISocialPlatform Active { get => s_Active ?? (s_Active = new Local()); set => s_Active = value; }
        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();

        // What the platforms recorded (board or achievement id, value) and how often each screen was shown.
        public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();
        public static readonly List<KeyValuePair<string, double>> ReportedProgress = new List<KeyValuePair<string, double>>();
        public static int AchievementsUIShown, LeaderboardUIShown;

        internal static void Reset()
        {
            s_Active = null;
            ReportedScores.Clear();
            ReportedProgress.Clear();
            AchievementsUIShown = LeaderboardUIShown = 0;
        }
    }
}
