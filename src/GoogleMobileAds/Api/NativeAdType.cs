// Enumeration of native ad types.

namespace GoogleMobileAds.Api
{
    // Define supported NativeAdTypes
    public enum NativeAdType
    {
        // Native Custom Template Ad.
        CustomTemplate
    }
}
