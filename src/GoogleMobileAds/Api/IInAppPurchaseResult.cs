/*
 * A completed non-subscription purchase, known by its product ID, which stays open until
 * FinishPurchase is called on it.
 */
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// IInAppPurchaseResult wraps an in-app purchase made using the non-subscription
    /// in-app billing api. You can check the in-app order's productId and order
    /// any Payload defined. Eventually, you'll want to finish the purchase via
    /// FinsihPurchase method after awarding the user.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Tells which product was bought, so the reward granted before FinishPurchase can match
        /// it.
        /// </summary>
        string ProductId { get; }

        // Finishes an unreleased in-app purchase.
        // To prevent fraud or errors with repeated in-app billing purchases, this method
        // should be called once a product is consumed or awarded to a user.
        void FinishPurchase();
    }
}
