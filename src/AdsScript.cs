using UnityEngine;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Persistent ad controller for banner, interstitial and rewarded video ads. It refreshes each ad
/// after it closes or fails to load.
/// </summary>
public class AdsScript : MonoBehaviour
{
    public string bannerId;
    public string interstitialId;
    public string rewardVideoId;

    private BannerView bannerView;
    private InterstitialAd interstitialAd;
    RewardBasedVideoAd rewardBasedVideoAd;
    string appId = "YOUR_ADMOB_APP_ID";

    private void Start()
    {
        MobileAds.Initialize(appId);
        // Kept across scenes so the ad objects and event subscriptions stay alive.
        DontDestroyOnLoad(this.gameObject); // To avoid destroying of controls on scene transition
        RequestInterstitial();

        //Set all methods that response to ads
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        rewardBasedVideoAd.OnAdRewarded += RewardVideoReward;
        rewardBasedVideoAd.OnAdClosed += RewardVideoClosed;
        rewardBasedVideoAd.OnAdStarted += RewardVideoStarted;
        rewardBasedVideoAd.OnAdCompleted += RewardVideoComplete;
        rewardBasedVideoAd.OnAdFailedToLoad += RewardVideoFailedToLoad;

        RequestRewardVideo();
    }

    // To show video ads on tap or use power

    public void RequestAd()
    {
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
        }
        else if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
        }
        else
        {
            GMScript.Instance.addMessageOnCreditScreen.text = "No ads at the moment, please try again later or check your internet connection";
            GMScript.Instance.adBtn.interactable = false;
            Invoke("RevertMessage", 4f);
        }
    }


    // Banner ads methods 

    public void RequestBanner()
    {
        bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void ShowBanner()
    {
        bannerView.Show();
    }

    public void DestroyBanner()
    {
        // A new scene's AdsScript has no banner until one is requested.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }


    // Interstitial ads  methods

    private void RequestInterstitial()
    {

        // Each request builds a new InterstitialAd and subscribes new handlers to it, so the
        // closed or failed ad is destroyed first.
        interstitialAd = new InterstitialAd(interstitialId);
        AdRequest adRequest = new AdRequest.Builder().Build();
        interstitialAd.LoadAd(adRequest);

        interstitialAd.OnAdClosed += InterstitialClosed;
        interstitialAd.OnAdFailedToLoad += InterstitialFailedToLoad;
    }

    public void ShowInterstitial()
    {
        if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
        }
    }

    private void InterstitialClosed(object e, System.EventArgs eventArgs)
    {
        // when the ads closes , then request again for next play
        interstitialAd.Destroy();
        RequestInterstitial();
    }

    private void InterstitialFailedToLoad(object e, System.EventArgs eventArgs)
    {
        //if the ads failed to load , then request for new ads
        Invoke("RequestInterstitialAfterSomeTime", 2f);
    }



    // Reward video ads methods

    public void RequestRewardVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideoAd.LoadAd(request, rewardVideoId);
    }

    public void ShowRewardVideo()
    {
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
        }
        else
        {
            GMScript.Instance.addMessageOnDeathScreen.text = "No ads at the moment, please try again later or check your internet connection";
            Invoke("RevertMessage", 4f);
        }
    }

    private void RewardVideoStarted(object e, System.EventArgs eventArgs)
    {
        // Pauses the game while the video plays. It is resumed on completion or close.
        Time.timeScale = 0;
    }

    private void RewardVideoReward(object e, Reward eventArgs)
    {
        // The reward can arrive while the game is paused, so RewardPlayer runs with timeScale 0.
        // Ad objects of earlier scene loads stay subscribed; only the current scene's one rewards.
        if (GMScript.Instance.adsScript == this)
        {
            GMScript.Instance.playerScript.RewardPlayer();
        }
    }

    private void RewardVideoFailedToLoad(object e, System.EventArgs eventArgs)
    {
        Invoke("RequestRewardAfterSomeTime", 3f);
    }

    private void RewardVideoClosed(object e, System.EventArgs eventArgs)
    {
        Time.timeScale = 1;
        // A rewarded video can be shown only once, so the next one is loaded as soon as this one
        // closes.
        RequestRewardVideo();
    }

    private void RewardVideoComplete(object e, System.EventArgs eventArgs)
    {
        Time.timeScale = 1;
    }



    // Other methods

    private void RequestRewardAfterSomeTime()
    {
        RequestRewardVideo();
    }

    private void RequestInterstitialAfterSomeTime()
    {
        interstitialAd.Destroy();
        RequestInterstitial();
    }

    /// <summary>
    /// Resets both screen messages and re-enables the ad button, whichever screen set them.
    /// </summary>
    private void RevertMessage()
    {
        GMScript.Instance.addMessageOnDeathScreen.text = string.Empty;
        GMScript.Instance.addMessageOnCreditScreen.text = "Support us";
        GMScript.Instance.adBtn.interactable = true;
    }
}
