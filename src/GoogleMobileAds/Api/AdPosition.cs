// Custom positioning enumeration for banner views.

namespace GoogleMobileAds.Api
{
    // Represents a position for banner ad, such as AdPosition.TopLeft.
    public enum AdPosition
    {
        // Align the ad to the exact top center of the screen.
        Top = 0,

        // Align the ad to the exact bottom center of the screen.
        Bottom = 1,

        // Align the ad to a top left location within the screen.
        TopLeft = 2,

        // Align the ad to a top right location within the screen.
        TopRight = 3,

        // Align the ad to a bottom left location within the screen.
        BottomLeft = 4,

        // Align the ad to a bottom right location within the screen.
        BottomRight = 5,

        // Align the ad center location within the screen.
        Center = 6
    }
}
