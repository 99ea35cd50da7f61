/*
 * A callback given only the product id when a transaction succeeds.
 */
namespace Alsanor.InAppPurchase
{
    public delegate void TransactionSucceededEventHandler(string productId);
}
