/*
 * An ad-made purchase that exposes its product ID and has its outcome recorded as a
 * PurchaseResolutionType value.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// ICustomInAppPurchaseItem wraps an in-app purchase and provides methods to inspect it
    /// and it to update its resolution state based on whether it was granted to the user.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }

        // Record the resolution of this in-app purchase.
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
