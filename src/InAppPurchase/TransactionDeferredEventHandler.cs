/*
 * A callback given only the product id of a deferred transaction.
 */
namespace Alsanor.InAppPurchase
{
    public delegate void TransactionDeferredEventHandler(string productId);
}
