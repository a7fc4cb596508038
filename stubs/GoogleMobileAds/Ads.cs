// Stand-in for the mobile ads SDK (not the SDK itself): an ad loads at once while the network is
// reachable, and showing one writes a log line instead of putting an ad on a screen.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public abstract class AdBase
    {
        protected bool loaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public bool IsLoaded()
        {
            return loaded;
        }

        protected void Load()
        {
            loaded = Application.internetReachability != NetworkReachability.NotReachable;
            if (!loaded && OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network not reachable" });
        }

        // A loaded ad is shown once; true when it was shown.
        protected bool Show(string what)
        {
            if (!loaded) return false;
            loaded = false;
            Debug.Log("[ad] " + what);
            return true;
        }
    }

    // The banner shows as soon as it has loaded.
    public class BannerView : AdBase
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Load();
            Show("banner shown at " + position);
        }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        public void Show()
        {
            Show("interstitial shown");
        }
    }

    // One video object for the whole app; showing a loaded video raises its reward, then its close.
    public class RewardBasedVideoAd : AdBase
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load();
        }

        public void Show()
        {
            if (!Show("rewarded video shown")) return;
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "SaveMe", Amount = 1 });
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
