/*
 * Shows Unity Ads through the Advertisement API, which is initialized once in Start. PlayAd shows
 * the plain "video" placement, and PlayRewardedAd sends the result of the "rewardedVideo"
 * placement to HandleShowResult. Only a finished rewarded view adds rewardStarsAmount to the
 * "allStars" total in PlayerPrefs, while a skipped or failed view only logs.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : NeonShiftElement {
    public int rewardStarsAmount;
    void Start()
    {
        Advertisement.Initialize("YOUR_GAME_ID");
    }

    public void PlayAd()
    {
        // When the placement is not ready, the call does nothing and nothing retries it.
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }

    public void PlayRewardedAd()
    {
        // The callback runs when the ad closes and gets how far the player watched.
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            // The reward is added to the star balance that the shop shows and spends.
            PlayerPrefs.SetInt("allStars", PlayerPrefs.GetInt("allStars") + rewardStarsAmount);
          
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
}
