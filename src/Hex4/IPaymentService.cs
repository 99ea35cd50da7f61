/*
 * Declares a payment service that receives three signals through write-only properties. It
 * requests product info for a list of products, buys by id or retries, and reports a price as
 * text, as a float amount and as a prefix.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IPaymentService
	{
		PaymentServiceStatusChangedSignal paymentServiceStatusChangedSignal { set; }
		PurchaseFinishedSignal purchaseFinishedSignal { set; }
		TrackPaymentSignal trackPaymentSignal { set; }

		/// <summary>
		/// paymentsDisabled and hasProductDetails are read-only flags that callers can check before
		/// calling Buy or the price getters.
		/// </summary>
		bool paymentsDisabled { get; }

		bool hasProductDetails { get; }

		void RequestProductInfo (List<PaymentService.ProductInfo> products);

		void Buy (string id);

		void RetryToBuy ();

		string GetPrice( string id );
		float GetPriceAmount( string id );
		string GetPricePrefix( string productID );
	}
}
