/*
 * InProgress is 0 and so the default; None comes last, at 5.
 */
namespace Alsanor.InAppPurchase
{
    public enum ProductQueryState
    {
        InProgress,
        Success,
        LessThanExpected,
        PaymentIsDisabled,
        Failed,
        None
    }
}
