/*
 * Lists two store tags: ios at 0 and google at 1.
 */
namespace Alsanor.Services.Payment
{
    public enum PaymentValidationStores
    {
        ios,
        google
    }
}
