/*
 * Contract for handling simple ad-made purchases. The processor supplies the Android public key
 * and judges whether a sku is valid. It also receives each completed billing request as an
 * IInAppPurchaseResult, whose FinishPurchase call closes that purchase once the reward is given.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// IDefaultInAppPurchaseProcessor processes simple in-app purchases made through ads. All
    /// simple in-app purchase made with a custom in-app purchase processor will be sent to this
    /// processor.
    /// <para />
    /// To handle MediationRewardedVideoAdAdapter and AdListener callbacks, you should implement an
    /// interface that extends from this interface. This interface is best for overriding the
    /// handling of in-app purchases for only specific ad units.
    /// In general, IDefaultInAppPurchaseProcessor is used for processing developer products and
    /// if sending your own in-app purchase reward control from the server, you will want to use
    /// this interface (i.e. you have defined purchase with developer Payload).
    /// ICustomInAppPurchaseProcessor is used for processing subscriptions. For more details see
    /// http://developer.android.com/google/play/billing/billing_integrate.html#billing-Classes.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Gets the android app's public key.
        /// </summary>
        string AndroidPublicKey
        {
            // Read-only: the implementer returns the key, and nothing in this interface sets it.
            get;
        }

        /// <summary>
        /// Processes the completed in-app billing request. You should finish the purchase via
        /// the IInAppPurchaseResult.FinishPurchase method if you are able to provide reward.
        /// </summary>
        /// <param name="result">Purchase result.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Checks if a Google Wallet purchase is valid.
        /// </summary>
        /// <returns><c>true</c>, if the purchase is valid, <c>false</c> otherwise.</returns>
        /// <param name="sku">Product sku.</param>
        bool IsValidPurchase(string sku);
    }
}
