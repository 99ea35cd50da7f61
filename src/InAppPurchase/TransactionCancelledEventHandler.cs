/*
 * A callback given a product id and a message when a transaction is cancelled.
 */
namespace Alsanor.InAppPurchase
{
    public delegate void TransactionCancelledEventHandler(string productId, string message);
}
