/*
 * The outcomes that ICustomInAppPurchase.RecordResolution accepts for a purchase.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This enum represents the resolution of an in-app purchase.
    /// </summary>
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
