// Enumeration of genders defined by the mobile ads SDK.

namespace GoogleMobileAds.Api
{
    // A genders, used for AdRequest.Builder.setGender
    public enum Gender
    {
        // Unknown gender.
        Unknown = 0,

        // Male gender.
        Male = 1,

        // Female gender.
        Female = 2
    }
}
