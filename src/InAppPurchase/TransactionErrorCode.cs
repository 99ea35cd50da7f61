/*
 * Codes run explicitly from 1 to 4, so 0 names no error code.
 */
namespace Alsanor.InAppPurchase
{
    public enum TransactionErrorCode
    {
        ProductNotAvailable = 1,
        PaymentNotAllowed = 2,
        ValidationError = 3,
        Unknown = 4
    }
}
