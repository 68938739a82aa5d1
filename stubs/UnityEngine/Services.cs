// Stand-ins for the outside services the game calls, none of which is rebuilt here: WWW (a real
// HTTP GET through HttpClient, which honours http_proxy), the ad service (UnityEngine.Advertisements)
// and the sign-in and games service (Social, GooglePlayGames). They write a line on stdout for what a
// user would see and keep what a test needs to read.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class WWW
    {
        readonly Task<string> request;

        public WWW(string url)
        {
            request = Fetch(url);
        }

        static async Task<string> Fetch(string url)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                return await client.GetStringAsync(url);
            }
            catch (Exception) { return ""; }
        }

        public bool isDone => request.IsCompleted;
        public string text => isDone ? request.Result : "";

        /// <summary>A device would run frames while the answer travels; here the frame waits for it.</summary>
        internal bool Wait() => request.Wait(TimeSpan.FromSeconds(15)) || true;
    }

    public static class Social
    {
        internal class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName => authenticated ? "LocalPlayer" : "";

            /// <summary>
            /// Sign-in always succeeds at once in this stub, with no prompt, while the real service
            /// can report failure.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("[games service] signed in as " + userName);
                callback(true);
            }
        }

        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        public static readonly List<string> uiShown = new List<string>();
        internal static LocalUser user = new LocalUser();

        public static ILocalUser localUser => user;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.TryGetValue(board, out long best) || score > best) scores[board] = score;
            callback(true);
        }

        public static void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            progress[achievementID] = value;
            callback(true);
        }

        public static void ShowAchievementsUI() => ShowUI("achievements");
        public static void ShowLeaderboardUI() => ShowUI("leaderboard");

        static void ShowUI(string which)
        {
            uiShown.Add(which);
            Debug.Log("[games service] " + which + " UI opened");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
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
    using UnityEngine;

    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
        public static void Activate() { }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Social.progress.TryGetValue(achievementID, out double done);
            Social.progress[achievementID] = done + steps;
            callback(true);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        /// <summary>What the viewer does with the next ads; set by the host or a test.</summary>
        public static ShowResult result = ShowResult.Finished;
        public static readonly List<string> shown = new List<string>();

        public static void Initialize(string gameId) => initialized = true;
        /// <summary>
        /// Every placement reads as ready once Initialize has run, unlike the real ad service,
        /// which waits for an ad to load.
        /// </summary>
        public static bool IsReady(string placementId) => initialized;
        public static void Show(string placementId) => Show(placementId, null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            shown.Add(placementId);
            Debug.Log("[ads] showing " + placementId + ": " + result);
            showOptions?.resultCallback?.Invoke(result);
        }

        internal static void Reset()
        {
            initialized = false;
            result = ShowResult.Finished;
            shown.Clear();
        }
    }
}
