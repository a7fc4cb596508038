using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Banner, interstitial and rewarded video. The rewarded video is one object for the whole app, so
/// its reward handler is subscribed once and rescues whichever game is running (Main.lb).
/// </summary>
public class Ads : MonoBehaviour
{
    public string bannerId;
    public string interstitialId;
    public string rewardBasedVideoId;

    public static RewardBasedVideoAd rewardBasedVideo;

    BannerView banner;
    InterstitialAd interstitial;

    public void Awake()
    {
        if (rewardBasedVideo == null)
        {
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        }
    }

    public void Start()
    {
        RequestInterstitial();
        RequestRewardBasedVideo();
    }

    public void AdmobShowBanner()
    {
        banner = new BannerView(bannerId, AdSize.SmartBanner, AdPosition.Bottom);
        banner.LoadAd(new AdRequest.Builder().Build());
    }

    public void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitial()
    {
        // An interstitial shows once, so the next one is requested straight away.
        if (DefaultAdsReady())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }

    public void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardBasedVideoId);
    }

    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    public bool DefaultAdsReady()
    {
        return interstitial != null && interstitial.IsLoaded();
    }

    public bool RewardedAdsReady()
    {
        return rewardBasedVideo.IsLoaded();
    }

    static void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Main.lb.SaveMe();
    }
}
