/*
 * A callback given a product id, a TransactionErrorCode and a message on failure.
 */
namespace Alsanor.InAppPurchase
{
    public delegate void TransactionFailedEventHandler(string productId, TransactionErrorCode errorCode, string message);
}
