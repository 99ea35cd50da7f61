/*
 * Lists store ids; UnknownStore, at 0, is the default for unset values.
 */
namespace Alsanor.InAppPurchase
{
    public enum StoreId
    {
        UnknownStore,
        AppleStore,
        GooglePlayStore
    }
}
