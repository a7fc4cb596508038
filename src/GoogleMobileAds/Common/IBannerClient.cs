// Abstraction for creating and managing banner ads, as well as the ad lifecycle and UI events.
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    using UnityEngine;

    // Defines the interface for a banner ad client.
    public interface IBannerClient
    {
        // Banner callback methods
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Only the failure event carries error details. The others use plain EventArgs.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Two ways to place the banner: anchored by AdPosition, or at explicit x and y
        /// coordinates.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        // Send a request to load an ad into the banner view.
        void LoadAd(AdRequest request);

        // Show the banner view on the screen.
        void ShowBannerView();

        // Hide the banner view from the screen.
        void HideBannerView();

        // Destroy the banner view and its resources.
        void DestroyBannerView();
    }
}
