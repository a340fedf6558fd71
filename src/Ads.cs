using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{
    static float timeScale = 1f;

    public static void ShowAd()
    {
        // Needs the "video" placement; when no ad is ready the call does nothing.
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }

    public static void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            timeScale = Time.timeScale;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
				// A finished rewarded ad adds 10 coins straight to PlayerPrefs; the open screens
				// pick this up on their next refresh.
				PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 10);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
				// On skip or failure the time scale goes back to what it was when the ad was asked for,
				// so a paused game stays paused.
				Time.timeScale = timeScale;
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
				Time.timeScale = timeScale;
                break;
        }
    }
}
