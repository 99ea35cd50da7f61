// Stand-in for the app store (Google Play / App Store billing) behind Alsanor.InAppPurchase.Store: it lists the
// products the app asks for, each at the plain price below, and answers every purchase "failed" (not paid).
// Only a test's own call may set PurchasesPaid; then a purchase succeeds with a signed receipt that
// Servers.GameBackend's payment/validate accepts once. Plug in with
// `Alsanor.InAppPurchase.Store.server = Servers.AppStore.Handle;`.
//   store/products {product_ids} -> {state: "Success", products: [{product_id, title, description, price_amount,
//       currency_code, price_text}]} ("Failed" for an empty list)
//   store/purchase {product_id} -> {status: "failed", error_code: "PaymentNotAllowed", message}, or with
//       PurchasesPaid {status: "succeeded", transaction_id, receipt (base64), signature}
//   store/finish {transaction_id} -> {status: "ok"} (the purchase is closed)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Servers
{
	public static class AppStore
	{
		static readonly object s_lock = new object();
		static readonly byte[] s_signingKey = RandomNumberGenerator.GetBytes(32);
		static readonly HashSet<string> s_listed = new HashSet<string>();
		static readonly Dictionary<string, string> s_open = new Dictionary<string, string>();
		static readonly HashSet<string> s_issued = new HashSet<string>();
		static int s_nextTransaction = 1;

		// False: every purchase fails unpaid. Only a test may set it.
		public static bool PurchasesPaid { get; set; }

		public static decimal Price { get; set; } = 0.99m;
		public static string CurrencyCode { get; set; } = "USD";

		public static string Handle(string route, string json)
		{
			lock (s_lock)
			{
				JObject r = string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json);
				JObject answer;
				switch (route)
				{
					case "store/products": answer = Products(r); break;
					case "store/purchase": answer = Purchase(r); break;
					case "store/finish": answer = Finish(r); break;
					default: answer = new JObject { { "error", "unknown route " + route } }; break;
				}
				return answer.ToString(Formatting.None);
			}
		}

		// True for a receipt this store issued for a paid purchase, with its signature.
		public static bool VerifyReceipt(string receipt, string signature)
		{
			lock (s_lock)
			{
				return receipt != null && s_issued.Contains(receipt) && Sign(receipt) == signature;
			}
		}

		static JObject Products(JObject r)
		{
			JArray products = new JArray();
			JArray ids = r["product_ids"] as JArray ?? new JArray();
			foreach (JToken id in ids)
			{
				string productId = (string)id;
				s_listed.Add(productId);
				products.Add(new JObject {
					{ "product_id", productId },
					{ "title", productId },
					{ "description", productId },
					{ "price_amount", Price },
					{ "currency_code", CurrencyCode },
					{ "price_text", PriceText() }
				});
			}
			return new JObject { { "state", products.Count == 0 ? "Failed" : "Success" }, { "products", products } };
		}

		static JObject Purchase(JObject r)
		{
			string productId = (string)r["product_id"];
			if (productId == null || !s_listed.Contains(productId))
				return Failed("ProductNotAvailable", "The store does not list " + productId);
			if (!PurchasesPaid)
				return Failed("PaymentNotAllowed", "Not paid: the store stand-in takes no payment");

			string transactionId = "T" + (s_nextTransaction++).ToString(CultureInfo.InvariantCulture);
			JObject purchase = new JObject {
				{ "transaction_id", transactionId },
				{ "product_id", productId },
				{ "purchase_time", DateTimeOffset.UtcNow.ToUnixTimeSeconds() }
			};
			string receipt = Convert.ToBase64String(Encoding.UTF8.GetBytes(purchase.ToString(Formatting.None)));
			s_open[transactionId] = receipt;
			s_issued.Add(receipt);
			return new JObject {
				{ "status", "succeeded" },
				{ "transaction_id", transactionId },
				{ "receipt", receipt },
				{ "signature", Sign(receipt) }
			};
		}

		static JObject Finish(JObject r)
		{
			string transactionId = (string)r["transaction_id"];
			if (transactionId == null || !s_open.Remove(transactionId))
				return new JObject { { "error", "no open purchase " + transactionId } };
			return new JObject { { "status", "ok" } };
		}

		static JObject Failed(string errorCode, string message)
		{
			return new JObject { { "status", "failed" }, { "error_code", errorCode }, { "message", message } };
		}

		static string PriceText()
		{
			string amount = Price.ToString("0.00", CultureInfo.InvariantCulture);
			return CurrencyCode == "USD" ? "$" + amount : amount + " " + CurrencyCode;
		}

		static string Sign(string receipt)
		{
			using (HMACSHA256 hmac = new HMACSHA256(s_signingKey))
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(receipt)));
		}
	}
}
