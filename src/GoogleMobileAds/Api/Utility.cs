/*
 * Enums for where a banner ad sits on screen and for a user's gender.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This enum describes the relative positioning of a banner ad in the app's activity.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Passed to CreateBannerView to place the banner view on screen.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }

    /// <summary>
    /// This enum defines the user's gender.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
