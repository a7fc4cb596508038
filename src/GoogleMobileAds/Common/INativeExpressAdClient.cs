// Abstraction for creating and managing native express ads, as well as the ad lifecycle and UI events.

using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    using UnityEngine;

    /// <summary>
    /// Same shape as IBannerClient: five lifecycle events, then create, load, show, hide and
    /// destroy for a native express view.
    /// </summary>
    public interface INativeExpressAdClient
    {
        // Native Express ad callback methods.
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Only the failure event carries error details.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Create native express ad.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Places the view at explicit x and y coordinates instead of an AdPosition anchor.
        /// </summary>
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        // Send a request to load an ad into the native express view.
        void LoadAd(AdRequest request);

        // Show the native express ad.
        void ShowNativeExpressAdView();
        
        // Hide the native express ad.
        void HideNativeExpressAdView();

        // Destroy the native express ad.
        void DestroyNativeExpressAdView();
    }
}
