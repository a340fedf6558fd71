using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{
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
				int give = 10;
				int i = PlayerPrefs.GetInt("Coins");
				PlayerPrefs.SetInt("Coins", give + i);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
				// Time scale is set back to 1 only on skip or failure.
				Time.timeScale = 1f;
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
				Time.timeScale = 1f;
                break;
        }
    }
}
