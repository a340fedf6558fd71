/*
 * Runs a hat shop menu where one hat is shown at a time and cycled with LookHere. Hats are bought
 * with coins kept in PlayerPrefs, and Play saves the chosen index before loading scene 1.
 * Ownership is a PlayerPrefs int keyed by the hat's index as text, with 1 meaning owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeHats : MonoBehaviour
{
    public GameObject[] hats;
    public GameObject unlockedUI;
    public GameObject lockedUI;
    public Text priceText;
    public Text coins;
    public int[] prices;
    public int lookingAt = 0;

    // Use this for initialization
    void Start()
    {
        foreach (var hat in hats)
        {
            hat.SetActive(false);
        }

        // Hat 0 is always marked owned, so the first hat is free.
        PlayerPrefs.SetInt("" + 0, 1);
        ChangeUI();
		Invoke("SomeAds", 2f);
        // Refreshes the coin label twice a second, so coins granted by the rewarded ad callback
        // show up.
        InvokeRepeating("ChangeUI", 0.5f, 0.5f);
    }

    void SomeAds()
    {
        Ads.ShowAd();
    }


    public void SomeRewardedAds()
    {
        Ads.ShowRewardedAd();
    }

    int GetPPCoins()
    {
        return PlayerPrefs.GetInt("Coins");
    }

    void SetPPCoins(int i)
    {
        PlayerPrefs.SetInt("Coins", i);
    }

    //UI
    void ChangeUI()
    {
       coins.text = PlayerPrefs.GetInt("Coins").ToString();
    }

    public void LookHere(bool isRight)
    {
        if (isRight)
        {
            hats[lookingAt].SetActive(false);
            lookingAt++;
            // The wrap is fixed at six hats (0 to 5), so hats and prices need at least six
            // entries; going right from 5 gives 0.
            if (lookingAt > 5)
            {
                lookingAt = 0;
            }
            hats[lookingAt].SetActive(true);
        }
        else
        {
            hats[lookingAt].SetActive(false);
            lookingAt--;
            if (lookingAt < 0)
            {
                lookingAt = 5;
            }
            hats[lookingAt].SetActive(true);
        }

        priceText.text = "" + prices[lookingAt];

        if (PlayerPrefs.GetInt("" + lookingAt) == 1)
        {
            Activate(true);
        }else
        {
            Activate(false);
        }
    }

    public void Activate(bool isAvaliable)
    {
        unlockedUI.SetActive(isAvaliable);
        lockedUI.SetActive(!isAvaliable);
    }

    public void Buy()
    {
        int myCoins = GetPPCoins();
        int price = prices[lookingAt];

        // Equal coins are enough: 10 coins buy a 10-coin hat and leave 0; with fewer coins nothing
        // changes.
        if (price <= myCoins)
        {
            myCoins -= price;
            SetPPCoins(myCoins);

            PlayerPrefs.SetInt("" + lookingAt, 1);
            ChangeUI();
            Activate(true);
        }
    }

    //Buttons
    public void Play()
    {
        PlayerPrefs.SetInt("Current", lookingAt);
        Application.LoadLevel(1);
    }

    public void Exit()
    {
        Application.Quit();
    }
}
