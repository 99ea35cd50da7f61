using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services.SBS.Networking;
using Promises;

namespace Alsanor.Services.Payment
{
	/// <summary>
	/// Has the maker's backend check a store receipt before the game grants the purchase. Server
	/// call "payment/validate" {"store": a PaymentValidationStores name, "user_id", "receipt",
	/// "signature", "tracking_data"} answers {"result": a PaymentValidationResult name}. The
	/// promise fails when the backend cannot be asked.
	/// </summary>
	public static class PaymentValidation
	{
		[Obsolete("Google Play only; the receipt's signature is checked by the backend, not on the device.")]
		public static Promise<PaymentValidationResult> ValidateGooglePlayReceiptAsync(string receiptInBase64, string signature, Dictionary<string, object> trackingData)
		{
			JSONNode body = JSON.Factory.CreateObjectAsNode();
			body.Add("store", PaymentValidationStores.google.ToString());
			body.Add("user_id", SBS.Authentication.GetUserContext().user_id);
			body.Add("receipt", receiptInBase64);
			body.Add("signature", signature);
			body.Add("tracking_data", trackingData ?? new Dictionary<string, object>());

			return SbsClient.RequestAsync("payment/validate", body, answer => {
				PaymentValidationResult result;
				if (!Enum.TryParse(answer.GetString("result", "Error"), true, out result))
					result = PaymentValidationResult.Error;
				return result;
			});
		}
	}
}
