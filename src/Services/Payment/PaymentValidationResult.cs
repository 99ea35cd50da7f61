/*
 * Lists four outcomes; Success is 0, the value default(PaymentValidationResult) yields.
 */
namespace Alsanor.Services.Payment
{
    public enum PaymentValidationResult
    {
        Success,
        Failure,
        Error,
        AlreadyValidated
    }
}
