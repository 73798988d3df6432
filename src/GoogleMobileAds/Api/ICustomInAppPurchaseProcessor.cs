namespace GoogleMobileAds.Api
{
    /// <summary>
    /// ICustomInAppPurchaseProcessor processes custom in-app purchases made through ads. All 
    /// in-app purchase made with a custom in-app purchase processor will be sent to this processor.
    /// <para />
    /// To handle MediationRewardedVideoAdAdapter and AdListener callbacks, you should implement an 
    /// interface that extends from this interface. This interface is best for overriding the handling
    /// of in-app purchases for only specific ad units.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Process the in-app purchase received from an ad request.
        /// </summary>
        /// <param name="purchase">In-app purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
