using System.Collections.Generic;

namespace Alsanor.InAppPurchase
{
	/// <summary>
	/// A paid purchase waiting to be validated and finished: the store's receipt (base64) and
	/// signature go to the payment validation, trackingData to tracking.
	/// </summary>
	public class Transaction
	{
		public string productId { get; set; }
		public string transactionId { get; set; }
		public string receiptInBase64 { get; set; }
		public string signature { get; set; }
		public Dictionary<string, object> trackingData { get; set; }

		public Transaction()
		{
			trackingData = new Dictionary<string, object>();
		}
	}
}
