// Stand-in for the parts of the Google Play Games plugin that src/GooglePlayGames and the scripts use.
// NativeClient stands in for the Play Games service: sign-in succeeds, and it keeps the completed
// achievements and each leaderboard's best score in a file under persistentDataPath, apart from the
// game's save. DummyClient, the editor's client, logs each call and answers failure.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        IPlayGamesClient client;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform { client = PlayGamesClientFactory.GetPlatformPlayGamesClient(new PlayGamesClientConfiguration()) };
                }
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback) { client.Authenticate(callback); }

        // Only a full 100% completes an achievement.
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Lower progress answers false without reaching the client, where the plugin passes it
            // on to the service instead of failing it.
            if (progress >= 100)
            {
                client.UnlockAchievement(achievementID, callback);
            }
            else
            {
                callback(false);
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback) { client.SubmitScore(board, score, callback); }
        public void LoadAchievements(Action<IAchievement[]> callback) { client.LoadAchievements(callback); }
        public void ShowAchievementsUI() { client.ShowAchievementsUI(); }
        public void ShowLeaderboardUI(string board) { client.ShowLeaderboardUI(board); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback);
        void UnlockAchievement(string achievementID, Action<bool> callback);
        void SubmitScore(string board, long score, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI(string board);
    }

    public struct PlayGamesClientConfiguration { }

    public class DummyClient : IPlayGamesClient
    {
        static void Called(string method) { OurUtils.Logger.d("DummyClient." + method + ": no game services in the editor"); }

        public void Authenticate(Action<bool> callback)
        {
            Called("Authenticate");
            callback(false);
        }

        public void UnlockAchievement(string achievementID, Action<bool> callback)
        {
            Called("UnlockAchievement");
            callback(false);
        }

        public void SubmitScore(string board, long score, Action<bool> callback)
        {
            Called("SubmitScore");
            callback(false);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            Called("LoadAchievements");
            callback(new IAchievement[0]);
        }

        public void ShowAchievementsUI() { Called("ShowAchievementsUI"); }
        public void ShowLeaderboardUI(string board) { Called("ShowLeaderboardUI"); }
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        /// <summary>
        /// Logs every call, where the plugin's Logger.d logs only while its debug logging is turned
        /// on.
        /// </summary>
        public static void d(string message) { Debug.Log("PlayGames: " + message); }
    }
}

namespace GooglePlayGames.Android
{
    // The platform side that NativeClient is handed; the service itself is NativeClient's file.
    public class AndroidClient { }
}

namespace GooglePlayGames.Native
{
    public class NativeClient : IPlayGamesClient
    {
        class Achievement : IAchievement
        {
            public string id { get; set; }
            public bool completed { get { return true; } }
        }

        public NativeClient(PlayGamesClientConfiguration config, Android.AndroidClient client) { }

        // One line a record: "achievement ID" or "score BOARD VALUE".
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playgames.txt"); } }

        static List<string> Records() { return File.Exists(FilePath) ? File.ReadAllLines(FilePath).ToList() : new List<string>(); }
        static IEnumerable<string> Achievements() { return Records().Where(r => r.StartsWith("achievement ")).Select(r => r.Substring(12)); }

        static long Best(string board)
        {
            return Records().Select(r => r.Split(' ')).Where(r => r[0] == "score" && r[1] == board).Select(r => long.Parse(r[2])).DefaultIfEmpty(0).First();
        }

        public void Authenticate(Action<bool> callback)
        {
            OurUtils.Logger.d("signed in");
            callback(true);
        }

        public void UnlockAchievement(string achievementID, Action<bool> callback)
        {
            if (!Achievements().Contains(achievementID))
            {
                File.AppendAllLines(FilePath, new[] { "achievement " + achievementID });
                OurUtils.Logger.d("achievement unlocked: " + achievementID);
            }
            callback(true);
        }

        public void SubmitScore(string board, long score, Action<bool> callback)
        {
            if (score > Best(board))
            {
                File.WriteAllLines(FilePath, Records().Where(r => !r.StartsWith("score " + board + " ")).Concat(new[] { "score " + board + " " + score }));
                OurUtils.Logger.d("new best score on " + board + ": " + score);
            }
            callback(true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            // Answers only the completed achievements, each with completed true, where the plugin
            // answers every achievement of the game, locked ones with completed false.
            callback(Achievements().Select(a => (IAchievement)new Achievement { id = a }).ToArray());
        }

        public void ShowAchievementsUI()
        {
            // Only logs the completed IDs, where the plugin opens the achievements screen.
            OurUtils.Logger.d("achievements completed: " + string.Join(", ", Achievements()));
        }

        public void ShowLeaderboardUI(string board)
        {
            // Only logs the stored best, where the plugin opens the leaderboard screen.
            OurUtils.Logger.d("leaderboard " + board + ", your best: " + Best(board));
        }
    }
}
