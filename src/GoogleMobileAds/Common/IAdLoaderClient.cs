// A loader for native custom template ads.

using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    using UnityEngine;

    // Defines the interface for an ad loader client.
    public interface IAdLoaderClient
    {
        // Occurs when an adLoader encounters an error while loading an ad.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Occurs when an ad loader loads a Custom Template Ad.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads an ad.
        void LoadAd(AdRequest request);
    }
}
