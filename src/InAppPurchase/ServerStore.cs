/*
 * Every store call goes through Ask, which serialises a JSON body, sends it with a route to the
 * Store.server delegate and turns a missing server, an empty answer or an "error" field into an
 * exception. Setup and Purchase call Ask synchronously on their calling thread, then hand the
 * results to MainThreadDispatcher, so the cached products, the query state and every event
 * callback change only on the main thread. A succeeded purchase passes through Purchase, Validate
 * and Finish, and any failure on that path ends in Failed. Each event setter stores a single
 * handler, replacing the one set before.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services;
using Promises;

namespace Alsanor.InAppPurchase
{
	/// <summary>
	/// The store as the app uses it, asking the store server at Store.server. Calls:
	/// "store/products" {"product_ids", "public_key"} answers {"state": a ProductQueryState name,
	/// "products": [{"product_id", "title", "description", "price_amount", "currency_code",
	/// "price_text"}]};
	/// "store/purchase" {"product_id"} answers {"status": "succeeded" | "cancelled" | "deferred" |
	/// "failed", "transaction_id", "receipt", "signature", "error_code" (a TransactionErrorCode
	/// name), "message"};
	/// "store/finish" {"transaction_id"} closes a purchase once the app has validated it.
	/// A succeeded purchase first goes to ShouldFinishTransactionEvent; only when that promise
	/// gives true is it finished and reported as succeeded, otherwise it is reported failed
	/// (ValidationError) and stays open at the store. Events are raised on the main thread.
	/// </summary>
	public class ServerStore : IStore
	{
		/// <summary>
		/// One handler per event; null means nobody listens, and every raise checks for null first.
		/// </summary>
		private ProductsLoadedEventHandler _productsLoaded;
		private ShouldFinishTransactionEventEventHandler _shouldFinishTransaction;
		private TransactionSucceededEventHandler _transactionSucceeded;
		private TransactionDeferredEventHandler _transactionDeferred;
		private TransactionCancelledEventHandler _transactionCancelled;
		private TransactionFailedEventHandler _transactionFailed;
		private LogNativeMessageEventHandler _logNativeMessage;

		/// <summary>
		/// Starts as an empty array, not null, so products can be read before Setup has answered.
		/// </summary>
		private Product[] _products = new Product[0];
		private ProductQueryState _queryState = ProductQueryState.None;

		public ProductsLoadedEventHandler ProductsLoadedEvent { set { _productsLoaded = value; } }
		public ShouldFinishTransactionEventEventHandler ShouldFinishTransactionEvent { set { _shouldFinishTransaction = value; } }
		public TransactionSucceededEventHandler TransactionSucceededEvent { set { _transactionSucceeded = value; } }
		public TransactionDeferredEventHandler TransactionDeferredEvent { set { _transactionDeferred = value; } }
		public TransactionCancelledEventHandler TransactionCancelledEvent { set { _transactionCancelled = value; } }
		public TransactionFailedEventHandler TransactionFailedEvent { set { _transactionFailed = value; } }
		public LogNativeMessageEventHandler LogNativeMessageEvent { set { _logNativeMessage = value; } }

		public Product[] products
		{
			get { return _products; }
		}

		public ProductQueryState queryState
		{
			get { return _queryState; }
		}

		public void Setup(StoreInitData data)
		{
			// InProgress is set at once on the calling thread; the final state only arrives later
			// through the dispatched action.
			_queryState = ProductQueryState.InProgress;

			JSONNode body = JSON.Factory.CreateObjectAsNode();
			// Null data or null ids send an empty array, so the request always carries the key.
			body.Add("product_ids", data == null || data.productIds == null ? new string[0] : data.productIds);
			body.Add("public_key", data == null ? null : data.publicKey);

			Product[] products = new Product[0];
			ProductQueryState state;
			try
			{
				JSONNode answer = Ask("store/products", body);
				// Parsing ignores case, and a missing state reads as "Failed"; a name that is no
				// ProductQueryState member throws, and the catch turns that into Failed with no
				// products.
				state = (ProductQueryState)Enum.Parse(typeof(ProductQueryState), answer.GetString("state", "Failed"), true);
				List<Product> list = new List<Product>();
				JSONArray items = answer.GetCollection("products");
				if (items != null)
				{
					foreach (JSONNode item in items)
					{
						list.Add(new Product {
							productId = item.GetString("product_id"),
							title = item.GetString("title"),
							description = item.GetString("description"),
							priceAmount = item.GetFloat("price_amount", 0f),
							currencyCode = item.GetString("currency_code"),
							priceText = item.GetString("price_text", string.Empty)
						});
					}
				}
				// The array is only replaced once every item is read, so a throw midway leaves the
				// empty array.
				products = list.ToArray();
			}
			catch (Exception e)
			{
				state = ProductQueryState.Failed;
				Dradeto.Alsanor.SDK.Logging.Log.Write(Alsanor.Foundation.Tools.SeverityId.Warning, "STORE : PRODUCT QUERY FAILED " + e.Message);
			}

			// Products and state are written together in one main-thread action, so readers there
			// never see new products with an old state.
			MainThreadDispatcher.Dispatch(() => {
				_products = products;
				_queryState = state;
				if (_productsLoaded != null)
					_productsLoaded(products, state);
			});
		}

		public void Purchase(string productId)
		{
			JSONNode body = JSON.Factory.CreateObjectAsNode();
			body.Add("product_id", productId);

			JSONNode answer;
			try
			{
				// Any Ask error here, including no connected server, is reported as an Unknown
				// failure.
				answer = Ask("store/purchase", body);
			}
			catch (Exception e)
			{
				MainThreadDispatcher.Dispatch(() => Failed(productId, TransactionErrorCode.Unknown, e.Message));
				return;
			}

			string message = answer.GetString("message", string.Empty);
			// A status other than the three named, or none at all, falls to default and is
			// reported as failed.
			switch (answer.GetString("status"))
			{
				case "succeeded":
					Transaction transaction = new Transaction {
						productId = productId,
						transactionId = answer.GetString("transaction_id"),
						receiptInBase64 = answer.GetString("receipt"),
						signature = answer.GetString("signature")
					};
					// Validation is dispatched, so the ShouldFinishTransaction handler runs on the
					// main thread.
					MainThreadDispatcher.Dispatch(() => Validate(transaction));
					break;
				case "cancelled":
					MainThreadDispatcher.Dispatch(() => {
						if (_transactionCancelled != null)
							_transactionCancelled(productId, message);
					});
					break;
				case "deferred":
					MainThreadDispatcher.Dispatch(() => {
						if (_transactionDeferred != null)
							_transactionDeferred(productId);
					});
					break;
				default:
					TransactionErrorCode code;
					// A missing or unparseable error_code is reported as Unknown.
					if (!Enum.TryParse(answer.GetString("error_code", "Unknown"), true, out code))
						code = TransactionErrorCode.Unknown;
					MainThreadDispatcher.Dispatch(() => Failed(productId, code, message));
					break;
			}
		}

		private void Validate(Transaction transaction)
		{
			// With no validator set, the purchase counts as valid and is finished straight away.
			if (_shouldFinishTransaction == null)
			{
				Finish(transaction, true);
				return;
			}
			// A rejected promise reports ValidationError with the promise's error message, and the
			// transaction is not finished.
			_shouldFinishTransaction(transaction).QueueOnMainThread(
				finish => Finish(transaction, finish),
				error => Failed(transaction.productId, TransactionErrorCode.ValidationError, error.Message));
		}

		private void Finish(Transaction transaction, bool finish)
		{
			if (!finish)
			{
				Failed(transaction.productId, TransactionErrorCode.ValidationError, "The purchase was not validated");
				return;
			}
			try
			{
				JSONNode body = JSON.Factory.CreateObjectAsNode();
				body.Add("transaction_id", transaction.transactionId);
				// The answer's content is ignored; only a thrown error matters, and then
				// TransactionSucceeded is not raised.
				Ask("store/finish", body);
			}
			catch (Exception e)
			{
				Failed(transaction.productId, TransactionErrorCode.Unknown, e.Message);
				return;
			}
			if (_transactionSucceeded != null)
				_transactionSucceeded(transaction.productId);
		}

		private void Failed(string productId, TransactionErrorCode code, string message)
		{
			if (_transactionFailed != null)
				_transactionFailed(productId, code, message);
		}

		private static JSONNode Ask(string route, JSONNode body)
		{
			// Copied to a local so the null check and the call use the same delegate.
			Func<string, string, string> server = Store.server;
			if (server == null)
				throw new InvalidOperationException("No store server connected");
			JSONNode answer = JSON.Deserialize(server(route, JSON.Serialize(body)));
			if (answer == null)
				throw new InvalidOperationException("Empty answer from the store server");
			// An "error" field in any answer becomes the exception message that callers pass on as
			// a failure.
			string error = answer.GetString("error");
			if (error != null)
				throw new InvalidOperationException(error);
			return answer;
		}
	}
}
