/*
 * A value struct of three strings: a transaction id, a product id and a receipt.
 */
namespace Alsanor.InAppPurchase
{
    public struct AppleTransaction
    {
        public string transactionId;
        public string productId;
        public string receiptInBase64;
    }
}
