// Abstraction of a Native Custom Template Ad.

using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    using UnityEngine;

    // Abstraction of a Native Custom Template ad, providing access to its assets.
    public interface ICustomNativeTemplateClient
    {
        // Returns the ID of the template associated with this ad.
        string GetTemplateId();

        // Returns the image byte array for a specific key.
        byte[] GetImageByteArray(string key);

        // Returns the names of all assets including images.
        List<string> GetAvailableAssetNames();

        // Returns the string asset for a specific key.
        string GetText(string key);

       // Performs a click action for given asset.
        void PerformClick(string assetName);

        // Records an impression with the Google Mobile Ads SDK.
        void RecordImpression();
    }
}
