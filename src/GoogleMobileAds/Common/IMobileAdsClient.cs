// Abstraction for the Mobile Ads API singleton instance required to use any Google Mobile Ads objects.

namespace GoogleMobileAds.Common
{
    using UnityEngine;

    // Defines the interface for a client of the Google Mobile ads SDK. This API must be initialized
    // before loading any other classes of the API.
    public interface IMobileAdsClient
    {
        // Initializes the mobile ads SDK with the mobile_app_id.
        void Initialize(string appId);
    }
}
