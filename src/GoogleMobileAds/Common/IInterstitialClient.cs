// Abstraction for creating and managing interstitial ads, as well as the ad lifecycle and UI events.
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    using UnityEngine;

    // Defines the interface for an interstitial client.
    public interface IInterstitialClient
    {
        // Interstitial callback methods
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// The same five lifecycle events as IBannerClient. Only the failure event carries error
        /// details.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Unlike the banner there is no position, show or hide pair. IsLoaded is the readiness
        /// check before ShowInterstitial.
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Methods to facilitate the lifecycle an interstitial.
        void CreateInterstitialAd(string adUnitId);

        // Initiates a request to load an ad into the interstitial.
        void LoadAd(AdRequest request);

        // Returns a value that indicates whether an interstitial is loaded.
        bool IsLoaded();

        // Show the interstitial on the screen.
        void ShowInterstitial();

        // Destroy the interstitial and its resources.
        void DestroyInterstitial();
    }
}
