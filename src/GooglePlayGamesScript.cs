/*
 * Sets up Google Play Games sign-in at startup and offers static helpers for achievements and
 * leaderboards through Unity's Social API.
 */
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GooglePlayGamesScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Activate the Google Play Games platform
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        // On first run gpgs_state is set to 1, so sign-in is attempted unless the flag is later
        // set to 0 or below.
        if (!PlayerPrefs.HasKey("gpgs_state"))
        {
            PlayerPrefs.SetInt("gpgs_state", 1);
        }
      
        if(!Social.localUser.authenticated && PlayerPrefs.GetInt("gpgs_state") > 0)
        {
            SignIn();
        }
        else
        {
            // The username is stored only when sign-in is skipped; the attempt above does not
            // store it.
            PlayerPrefs.SetString("GPGS_username", Social.localUser.userName);
        }
    }

    private void SignIn()
    {
        // The authentication result is ignored.
        Social.localUser.Authenticate((bool success) =>
        {
        });
    }

     /* Achievements */

    public static void UnlockAchievement(string id)
    {
        // Reporting 100.0 progress unlocks the achievement outright; the result is ignored.
        Social.ReportProgress(id, 100.0, (bool success) => {
        });
    }

    public static void IncrementAchievement(string id, int stepsToIncrement)
    {
        // Adds steps toward an incremental achievement rather than unlocking it at once.
        PlayGamesPlatform.Instance.IncrementAchievement(id, stepsToIncrement, (bool success) => {
        });
    }

    public static void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    /* Leaderboards */

    public static void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        Social.ReportScore(score, leaderboardId, (bool success) => {
        });
    }

    public static void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }
}
