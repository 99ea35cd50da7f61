/*
 * Validates store receipts. App Store checks also take transaction and bundle ids, and Google Play
 * checks take a signature. Both take tracking data and return a PaymentValidationResult.
 */
using System.Collections.Generic;

namespace Alsanor.Services.Payment
{
    public interface ISbsPaymentValidation
    {
        PaymentValidationResult ValidateAppStoreReceipt(string receiptInBase64, Dictionary<string, object> trackingData, string transactionId, string bundleId);

        PaymentValidationResult ValidateGooglePlayReceipt(string receiptInBase64, string signature, Dictionary<string, object> trackingData);
    }
}
