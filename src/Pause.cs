/*
 * Time scale is 0 while this panel is enabled and 1 once it is disabled; Resume disables it.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{

    void OnEnable()
    {
        Time.timeScale = 0;
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }
    
    public void SomeRewardedAds()
    {
        Ads.ShowRewardedAd();
    }

    public void Restart()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void Resume()
    {
        gameObject.SetActive(false);
    }

    public void Back()
    {
        Application.LoadLevel(0);
    }
}
