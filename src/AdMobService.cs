using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdMobService : MonoBehaviour
{
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideo;
    RewardBasedVideoAd rewardBasedVideoCoins;

    [SerializeField]
    private GameObject toastObject;
    private bool rewardBasedEventHandlersSet = false;
    private bool getDiamonds = true;
    // Start is called before the first frame update
    void Start()
    {
        RequestRewardBasedVideo();
    }

    private void RequestInterstitial()
    {
#if UNITY_EDITOR
        string adUnitId = "unused";
#elif UNITY_ANDROID
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
#elif UNITY_IPHONE
        string adUnitId = "";
#else
        string adUnitId = "unexpected_platform";
#endif

        // Initialize an InterstitialAd.
        if (this.interstitial != null) this.interstitial.Destroy();
        this.interstitial = new InterstitialAd(adUnitId);

        // Create an ad request.
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .AddTestDevice("YOUR_TEST_DEVICE_ID_1")
            .AddTestDevice("YOUR_TEST_DEVICE_ID_2")
            .Build();

        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
        interstitial.OnAdClosed += HandleIntertialClosed;

    }

    public void ShowInterstial()
    {
        if (interstitial == null)
        {
            RequestInterstitial();
            return;
        }

        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            RequestInterstitial();
        }
    }

    private void HandleIntertialClosed(object sender, EventArgs e)
    {
        RequestInterstitial();
    }

    private void RequestRewardBasedVideo()
    {
#if UNITY_EDITOR
        string adUnitId = "unused";
#elif UNITY_ANDROID
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
#elif UNITY_IPHONE
        string adUnitId = "";
#else
        string adUnitId = "unexpected_platform";
#endif

        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder()
            .Build();
        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, adUnitId);

        if (!rewardBasedEventHandlersSet)
        {
            // Called when the user should be rewarded for watching a video.
            this.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            // Called when the video is closed, so the next one is requested.
            this.rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedEventHandlersSet = true;
        }

    }

    public void showRewardedVideo()
    {
        AudioManager.instance.PlaySound("ButtonPress");
        Debug.Log("REWARDED VIDEO");
        if (rewardBasedVideo == null)
        {
            RequestRewardBasedVideo();
        }
        else if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            RequestRewardBasedVideo();
        }


        if (!rewardBasedVideo.IsLoaded())
        {
            toastObject.SetActive(true);
            Invoke("disableToast", 2.6f);
        }
    }

    private void disableToast()
    {
        toastObject.SetActive(false);
    }


    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        saveReviveScore();
        GameMaster.gm.reloadIngameScene();
    }

    private void saveReviveScore()
    {
        DataStorage.data.storeRevivescore(GameMaster.gm.getCurrentScore());
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs e)
    {
        RequestRewardBasedVideo();
    }

    public bool isRewardedVideoLoaded()
    {
        if (rewardBasedVideo == null)
        {
            RequestRewardBasedVideo();
        }
        else
        {
            return rewardBasedVideo.IsLoaded();
        }
        return false;
    }

}
