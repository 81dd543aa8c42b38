// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi) and Unity's Social API
// (UnityEngine.Social, UnityEngine.SocialPlatforms). Not the real service: nothing leaves the
// machine. Sign-in succeeds; every score, progress, increment and UI request sent while signed
// in is kept in the public lists on PlayGamesPlatform.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Null until PlayGamesPlatform.Activate sets it, so localUser and each call below throw
        /// NullReferenceException before that; Unity's Social.Active gives a default platform
        /// instead.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds here, at once and within the call; the real Play Games
            // sign-in can fail or show a prompt.
            authenticated = true;
            PlayGamesPlatform.Log("sign-in succeeded");
            callback?.Invoke(true);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>The records: what was sent while signed in, in order.</summary>
        public static readonly List<(string id, long score)> Scores = new List<(string, long)>();
        public static readonly List<(string id, double progress)> Progress = new List<(string, double)>();
        public static readonly List<(string id, int steps)> Increments = new List<(string, int)>();
        public static readonly List<string> ShownUI = new List<string>();   // "leaderboard", "achievements"

        public static bool DebugLogEnabled { get; set; }
        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        public ILocalUser localUser => user;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration is ignored, and any earlier instance, with its signed-in user, is
            // replaced.
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        internal static void Log(string message)
        {
            if (DebugLogEnabled) Debug.Log("[Play Games stand-in] " + message);
        }

        public void SignOut()
        {
            user.authenticated = false;
            Log("signed out");
        }

        // A request made while signed out is not sent: it is not recorded and answers false.
        bool Send<T>(List<T> record, T entry, Action<bool> callback)
        {
            bool sent = user.authenticated;
            if (sent) record.Add(entry);
            Log((sent ? "sent " : "not signed in, dropped ") + entry);
            callback?.Invoke(sent);
            return sent;
        }

        public void ReportScore(long score, string board, Action<bool> callback) => Send(Scores, (board, score), callback);
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => Send(Progress, (achievementID, progress), callback);
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => Send(Increments, (achievementID, steps), callback);
        public void ShowLeaderboardUI() => Send(ShownUI, "leaderboard", null);
        public void ShowAchievementsUI() => Send(ShownUI, "achievements", null);
    }
}
