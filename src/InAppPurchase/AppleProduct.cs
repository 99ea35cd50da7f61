/*
 * A value struct describing a store product, holding its price both as a float amount with a
 * currency code and as text. Being a struct, it is copied on assignment.
 */
namespace Alsanor.InAppPurchase
{
    public struct AppleProduct
    {
        public string productId;
        public string title;
        public string description;
        public float priceAmount;
        public string currencyCode;
        public string priceText;
    }
}
