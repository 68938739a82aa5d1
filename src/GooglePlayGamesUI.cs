/*
 * Gives a leaderboard button a handler that opens the leaderboard UI.
 */
using UnityEngine;
using UnityEngine.UI;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;


public class GooglePlayGamesUI : MonoBehaviour {

	public static GooglePlayGamesUI Instance { get; private set; }

	[SerializeField]
	Text pointsTxt;

	void Start() {
		// Instance points to this component once Start has run.
		Instance = this;
	}

    // Show Leaderboards Button
    public void ShowLeaderboards() {
		GooglePlayGamesScript.ShowLeaderboardUI();
	}
}
