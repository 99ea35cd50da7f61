/*
 * Wraps an in-app store for a Unity scene: it loads product details for a caller-supplied list,
 * caches formatted prices, starts purchases and reports their outcomes through signals.
 * RequestProductInfo has to run first. The store answers through OnProductsLoaded, which fills the
 * product list and price cache that the price getters and tracking read. A purchase starts with
 * Buy and continues through the store callbacks: OnTransactionShouldFinish validates the receipt,
 * then one of the outcome handlers ends in TransactionComplete. The LifeCycleService mode is
 * Native during a purchase and is set back to Unity afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Promises;
using UnityEngine;
using Alsanor.InAppPurchase;
using Alsanor.Services.Payment;
using Alsanor.Utils;
using Strings = System.String;
using Alsanor.ThreadSafe;
using PV = Alsanor.Services.Payment.PaymentValidationResult;
using Alsanor.Services.SBS;
using Alsanor.Tracking.Parameters;
using Alsanor.DeviceInfo;

namespace Alsanor.Hex4
{
    public class PaymentService : MonoBehaviour, IPaymentService
    {
        public enum ProductStatusUpdate
        {
            NewDataAvailable,
            FailedToRetrieve
        }

        public enum PurchaseResult
        {
            Success,
            Failed,
            Cancelled,
            Deferred
        }

        /// <summary>
        /// Passed to the store as the public key in every Setup call.
        /// </summary>
        private const string _publicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

        /// <summary>
        /// Caller-supplied data for each product id. amount and priceUSDollars become the
        /// "quantity" and "price_usd" tracking fields, and priceJPYen becomes the priceJPY value of
        /// payment tracking events.
        /// </summary>
        public class ProductInfo
        {
            public string id { get; set; }
            public int amount { get; set; }
            public float priceUSDollars { get; set; }
            public float priceJPYen { get; set; }
        }

        /// <summary>
        /// Its text lists the characters allowed to remain in a store price string; see
        /// CreateFormattedPrice.
        /// </summary>
        public TextAsset supportCharacterAsset;

        public PaymentServiceStatusChangedSignal paymentServiceStatusChangedSignal { private get; set; }
        public PurchaseFinishedSignal purchaseFinishedSignal { private get; set; }
        public TrackPaymentSignal trackPaymentSignal { private get; set; }

        public bool paymentsDisabled {
            // True when no store exists or the store's last query reported payments as disabled.
            get { return _store == null || _store.queryState == ProductQueryState.PaymentIsDisabled; }
        }

        public bool hasProductDetails {
            // Becomes true only after a successful load that returned at least one product; a
            // failed load empties the list again.
            get { return _products.Count != 0; }
        }

        /// <summary>
        /// Ids in the order given to RequestProductInfo. A duplicate id appears twice here but only
        /// once in _productInfoMap, holding its last info.
        /// </summary>
        private string[] _productIdsArray;
        private List<Product> _products = new List<Product>();
        private IDictionary<string, ProductInfo> _productInfoMap = new SortedDictionary<string, ProductInfo>();
        /// <summary>
        /// Maps a product id to the price text filtered by CreateFormattedPrice. It is rebuilt on
        /// each successful load and left as it is after a failed one.
        /// </summary>
        private Dictionary<string, string> _idFormattedPriceMap = new Dictionary<string, string>();
        private LifeCycleService _lifeCyleService;
        private TrackingService _trackingService;
        /// <summary>
        /// Id of the most recent Buy, kept for RetryToBuy.
        /// </summary>
        private string _lastId;
        private IStore _store;

        private void Awake()
        {
            // The store callbacks are wired here, before any RequestProductInfo or Buy call can
            // reach the store.
            _store = Store.GetStore();

            _store.ProductsLoadedEvent = OnProductsLoaded;
            _store.ShouldFinishTransactionEvent = OnTransactionShouldFinish;
            _store.TransactionCancelledEvent = OnTransactionCancelled;
            _store.TransactionSucceededEvent = OnTransactionSucceded;
            _store.TransactionFailedEvent = OnTransactionFailed;
            _store.TransactionDeferredEvent = OnTransactionDeferred;

            // Both services are looked up on the same GameObject and may be absent; each later use
            // is guarded by a null check.
            _lifeCyleService = GetComponent<LifeCycleService>();
            _trackingService = GetComponent<TrackingService>();
        }

        public void RequestProductInfo(List<ProductInfo> productInfos)
        {
            // A second request during a running query is dropped with a warning, so the id list
            // being queried is not replaced partway through.
            if (_store.queryState == ProductQueryState.InProgress)
            {
                Log.Warning("PAYMENT : DID REQUEST PRODUCT INFO WHILE QUERY IN PROGRESS");
                return;
            }

            InitProductInfo(productInfos);
            // The store reports the result through OnProductsLoaded, which was wired in Awake.
            _store.Setup(GetStoreInitData());
        }

        private void InitProductInfo(List<ProductInfo> productInfos)
        {
            // Rebuilds both the id array and the map from scratch, so ids from an earlier request
            // are forgotten.
            _productIdsArray = new string[productInfos.Count];
            _productInfoMap.Clear();
            for (int i = 0, count = productInfos.Count; i < count; i++)
            {
                ProductInfo info = productInfos[i];
                _productInfoMap[info.id] = info;
                _productIdsArray[i] = info.id;
            }
        }

        private StoreInitData GetStoreInitData()
        {
            StoreInitData initData = new StoreInitData();
            initData.productIds = _productIdsArray;
            initData.publicKey = _publicKey;
            return initData;
        }

        public string GetPrice(string id)
        {
            // TryGetValue writes null to outPrice when the id has no entry, so an unknown or
            // not-yet-loaded id yields null rather than an empty string.
            string outPrice = Strings.Empty;
            _idFormattedPriceMap.TryGetValue(id, out outPrice);
            Log.Assert(outPrice != Strings.Empty,
                "PAYMENT : COULD NOT FIND PRICE FOR ID = " + id);
            return outPrice;
        }

        public float GetPriceAmount(string id)
        {
            Product product = GetProduct(id);
            if (product != null)
            {
                // Rounds the store's numeric price to two decimals, so 4.989 becomes 4.99. An id
                // with no loaded product gives 0.
                return (float)Math.Round(product.priceAmount, 2);
            }
            return 0f;
        }

        public string GetPricePrefix(string productID)
        {
            string price = GetPrice(productID);
            string pricePrefix = String.Empty;

            // Keeps every character that is not a digit, '.' or ','. "$4.99" gives "$", and "4,99
            // €" gives " €" including its space.
            foreach (char c in price)
            {
                if ((c >= '0' && c <= '9') || (c == '.' || c == ','))
                {
                    continue;
                }
                else
                {
                    pricePrefix += c;
                }
            }
            return pricePrefix;
        }

        public void Buy(string id)
        {
            // Recorded before the purchase starts, so RetryToBuy can repeat it after any outcome.
            _lastId = id;

            Log.Info("PAYMENT : STARTING PURCHASE " + id);

            // Set to Native while the store's purchase flow runs; OnTransactionShouldFinish and
            // TransactionComplete set it back to Unity.
            HandleSetLifeCycleServiceMode(LifeCycleService.Mode.Native);
            _store.Purchase(id);
        }

        public void RetryToBuy()
        {
            // Does nothing until Buy has run at least once.
            if (_lastId != null)
                Buy(_lastId);
        }

        private void OnProductsLoaded(Product[] products, ProductQueryState productQueryState)
        {
            Log.Info("PAYMENT : RECEIVED PRODUCTLIST COUNT = " + (products == null ? "null" : products.Length.ToString()) + " / " + _productInfoMap.Count);

            ProductStatusUpdate productStatus = ProductStatusUpdate.FailedToRetrieve;

            // Only a Success state replaces the product list and rebuilds the price cache. Every
            // other state empties the list and broadcasts FailedToRetrieve.
            if (productQueryState == ProductQueryState.Success)
            {
                _products = new List<Product>(products);
                _idFormattedPriceMap.Clear();
                for (int i = 0; i < _products.Count; i++)
                {
                    Product product = _products[i];
                    _idFormattedPriceMap[product.productId] = CreateFormattedPrice(product);
                }
                productStatus = ProductStatusUpdate.NewDataAvailable;
            }
            else
            {
                _products.Clear();

                // A count mismatch is warned about only in production builds. In other builds, and
                // for other failure states, the status broadcast is the only signal.
                if (BuildEnvironmentService.type == BuildEnvironmentTypeId.Production &&
                    productQueryState == ProductQueryState.LessThanExpected)
                {
                    Log.Warning("PAYMENT : RECEIVED PRODUCT LIST LENGTH DOES NOT MATCH PRODUCT IDENTIFIERS");
                }
            }
            HandleBroadcastStatusUpdate(productStatus);
        }

        private string CreateFormattedPrice(Product product)
        {
            string formattedPrice = string.Empty;
            string supporterCharacters = supportCharacterAsset.text;
            Log.Info("CreateFormattedPrice: product.priceText:" + product.priceText + " supporterCharacters:" + supporterCharacters);
            foreach (char c in product.priceText)
            {
                // A character is kept if it occurs in the asset text or is a space. With an asset
                // text of "$.0123456789", "US$ 4.99" becomes "$ 4.99".
                if (supporterCharacters.Contains(c.ToString()) || c == ' ')
                {
                    formattedPrice += c;
                }
            }
            Log.Info("CreateFormattedPrice: formattedPrice:" + formattedPrice);
            return formattedPrice;
        }

        /// <summary>
        /// Handles the store's ShouldFinishTransactionEvent and returns a promise fulfilled with
        /// finishTransaction. A Success result gives true, Failure gives false and Error gives
        /// true. An exception from validation also gives true, so only an explicit Failure fulfills
        /// with false.
        /// </summary>
        private Promise<bool> OnTransactionShouldFinish(Transaction transaction)
        {
            Log.Info("PAYMENT : PURCHASE STORE SUCCCESS " + transaction.productId);

            TrackPayment.TrackPaymentData trackPayData = new TrackPayment.TrackPaymentData()
            {
                step = "pre_validation",
                st1 = transaction.productId,
                order_id = transaction.transactionId,
                ec = string.Empty,
                em = string.Empty,
                reason = string.Empty
            };
            trackPaymentSignal.Dispatch(trackPayData);

            // Must be checked before the mode is set to Unity on the next step, because the check
            // needs the lifecycle service to still be in Native mode and in the Background state.
            if(ShouldDispatchGotToBackground())
                _lifeCyleService.goToBackgroundSignal.Dispatch();

            HandleSetLifeCycleServiceMode(LifeCycleService.Mode.Unity);

            Log.Info("PAYMENT : STARTING PURCHASE VALIDATION " + transaction.productId);
            // The transaction's own tracking data is copied first. Tracking service values then
            // overwrite equal keys, and AddProductTrackingData overwrites its own keys last, so
            // later sources win.
            Dictionary<string, object> data =
                GetTrackingData(transaction.trackingData.ToDictionary(a => a.Key, a => a.Value));

            AddProductTrackingData(data, transaction);
            AddTalkingDataTracking(transaction, "pre_validation");

            Deferred<bool> deferedObject = new Deferred<bool>();
            Promise<PV>.Fulfilled successCallback = (PV obj) =>
            {
                PV pv = obj;
                bool finishTransaction = true;
                switch (pv)
                {
                    case PV.Success:
                        Log.Info("PAYMENT : PURCHASE VALIDATION SUCCCESS " + transaction.productId);
                        trackPayData = new TrackPayment.TrackPaymentData()
                        {
                            step = "product_server_validation_true",
                            st1 = transaction.productId,
                            order_id = transaction.transactionId,
                            ec = string.Empty,
                            em = string.Empty,
                            reason = string.Empty,
                            priceJPY = GetPriceJPY(transaction.productId)
                        };
                        trackPaymentSignal.Dispatch(trackPayData);

                        AddTalkingDataTracking(transaction, "product_server_validation_true");
                        break;
                    case PV.Failure:
                        Log.Info("PAYMENT : PURCHASE VALIDATION FAILURE " + transaction.productId);
                        trackPayData = new TrackPayment.TrackPaymentData()
                        {
                            step = "product_server_validation_false",
                            st1 = transaction.productId,
                            order_id = transaction.transactionId,
                            ec = string.Empty,
                            em = string.Empty,
                            reason = string.Empty,
                            priceJPY = GetPriceJPY(transaction.productId)
                        };
                        trackPaymentSignal.Dispatch(trackPayData);
                        finishTransaction = false;
                        break;
                    case PV.Error:
                        Log.Info("PAYMENT : PURCHASE VALIDATION ERROR (1) " + transaction.productId);
                        break;
                }
                deferedObject.Fulfill(finishTransaction);
            };

            Promise<PV>.Failed failedCallback = (Exception error) =>
            {
                Log.Info("PAYMENT : PURCHASE VALIDATION ERROR (2) " + transaction.productId);
                deferedObject.Fulfill(true);
            };

#pragma warning disable 618
            // Sends the Google Play receipt and signature together with the tracking data. The
            // outcome reaches successCallback or failedCallback through QueueOnMainThread, and
            // each path fulfills deferedObject once.
            PaymentValidation.ValidateGooglePlayReceiptAsync(transaction.receiptInBase64,
                    transaction.signature,
                    data)
                .QueueOnMainThread (successCallback, failedCallback);
#pragma warning restore 618

            return deferedObject.promise;
        }

        private void AddTalkingDataTracking(Transaction transaction, string step)
        {
            if (step == "pre_validation")
            {
                int amount = GetAmount(transaction.productId);
                float price = GetPriceUSDollars(transaction.productId);
            }
            else if (step == "product_server_validation_true")
            {
            }
        }

        private bool ShouldDispatchGotToBackground()
        {
            // All four conditions must hold; a missing service or signal gives false instead of a
            // null access.
            return _lifeCyleService != null
                   && _lifeCyleService.mode == LifeCycleService.Mode.Native
                   && _lifeCyleService.state == LifeCycleService.State.Background
                   && _lifeCyleService.goToBackgroundSignal != null;
        }

        private Dictionary<string, object> GetTrackingData(Dictionary<string, object> trackingDict)
        {
            // Without a tracking service, the dictionary is returned unchanged.
            if (_trackingService != null)
            {
                Dictionary<string, object> trackingServiceData = _trackingService.GetPaymentTrackingData();
                foreach (var kv in trackingServiceData)
                {
                    trackingDict[kv.Key] = kv.Value;
                }
            }
            return trackingDict;
        }

        private void AddProductTrackingData(Dictionary<string, object> trackingDict, Transaction transaction)
        {
            Product product = GetProduct(transaction.productId);
            // "price" and "currency" are set only when the product list holds the id. "quantity"
            // and "price_usd" fall back to 0 when the id is not in _productInfoMap.
            trackingDict["item"] = "gems";
            if (product != null)
            {
                trackingDict["price"] = product.priceAmount.ToString();
                trackingDict["currency"] = product.currencyCode;
            }
            trackingDict["quantity"] = GetAmount(transaction.productId).ToString();
            trackingDict["price_usd"] = GetPriceUSDollars(transaction.productId).ToString();
            trackingDict["device"] = Alsanor.Tracking.Parameters.DeviceType.type;
            trackingDict["osversion"] = Alsanor.Tracking.Parameters.OperatingSystem.version;
            trackingDict["language"] = Alsanor.Utils.Language.SystemLanguageISOCode(Application.systemLanguage);
            trackingDict["tscreated"] = Alsanor.ThreadSafe.Time.EpochTime().ToString();
            trackingDict["mid"] = DeviceId.uniqueIdentifier;
            trackingDict["version"] = Bundle.version;
            trackingDict["bvn"] = Bundle.build;
        }

        private Product GetProduct(string id)
        {
            Product outProduct = null;
            // Linear search that returns the first product with a matching id, or null when the
            // list is empty or has no match.
            for (int i = 0, count = _products.Count; i < count; i++)
            {
                Product product = _products[i];
                if (product.productId == id)
                {
                    outProduct = product;
                    break;
                }
            }
            return outProduct;
        }

        private int GetAmount(string productId)
        {
            int amount = 0;
            ProductInfo info;
            // TryGetValue sets info to null for an unknown id, so the amount stays 0.
            // GetPriceUSDollars and GetPriceJPY below follow the same pattern.
            _productInfoMap.TryGetValue(productId, out info);
            if (info != null)
            {
                amount = info.amount;
            }
            return amount;
        }

        private float GetPriceUSDollars(string productId)
        {
            float usDollars = 0f;
            ProductInfo info;
            _productInfoMap.TryGetValue(productId, out info);
            if (info != null)
            {
                usDollars = info.priceUSDollars;
            }
            return usDollars;
        }

        private float GetPriceJPY(string productId)
        {
            float jpYen = 0f;
            ProductInfo info;
            _productInfoMap.TryGetValue(productId, out info);
            if (info != null)
            {
                jpYen = info.priceJPYen;
            }
            return jpYen;
        }

        private void OnTransactionSucceded(string productId)
        {
            // The payment is recorded with the tracking service before the result is broadcast.
            HandleUpdateTrackingService(productId);
            TransactionComplete(PurchaseResult.Success, productId);
        }

        private void OnTransactionFailed(string productId, TransactionErrorCode errorCode, string message)
        {
            Log.Info("PAYMENT : PURCHASE FAILED " + errorCode + " " + message);
            TransactionComplete(PurchaseResult.Failed, productId);
        }

        private void OnTransactionCancelled(string productId, string message)
        {
            // A cancellation carries no order id; the store's message goes into the em field.
            TrackPayment.TrackPaymentData trackPayData = new TrackPayment.TrackPaymentData()
            {
                step = "product_cancelled",
                st1 = productId,
                order_id = string.Empty,
                ec = string.Empty,
                em = message,
                reason = string.Empty,
                priceJPY = GetPriceJPY(productId)
            };
            trackPaymentSignal.Dispatch(trackPayData);

            Log.Info("PAYMENT : PURCHASE CANCELLED " + message);
            TransactionComplete(PurchaseResult.Cancelled, productId);
        }

        private void OnTransactionDeferred(string productId)
        {
            Log.Info("PAYMENT : PURCHASE DEFERRED");
            TransactionComplete(PurchaseResult.Deferred, productId);
        }

        private void TransactionComplete(PurchaseResult result, string productId)
        {
            // Each of the four outcome handlers ends here, and Unity mode is restored before
            // listeners hear the result.
            HandleSetLifeCycleServiceMode(LifeCycleService.Mode.Unity);
            HandleBroadcastPurchaseResult(result, productId);
        }

        private void HandleUpdateTrackingService(string productIdentifier)
        {
            if (_trackingService != null)
            {
                // float.TryParse sets price to 0 when the text does not parse, for example "$4.99"
                // with its currency symbol, and that 0 is what AddPayment receives.
                string priceString = GetPrice(productIdentifier);
                float price = 0f;
                float.TryParse(priceString, out price);
                _trackingService.AddPayment(price);
            }
        }

        /// <summary>
        /// The signals and the lifecycle service are optional, and each Handle helper does nothing
        /// when its target is null.
        /// </summary>
        private void HandleBroadcastStatusUpdate(ProductStatusUpdate status)
        {
            if (paymentServiceStatusChangedSignal != null)
            {
                paymentServiceStatusChangedSignal.Dispatch(status);
            }
        }

        private void HandleSetLifeCycleServiceMode(LifeCycleService.Mode mode)
        {
            if (_lifeCyleService != null)
            {
                _lifeCyleService.mode = mode;
            }
        }

        private void HandleBroadcastPurchaseResult(PurchaseResult result, string productId)
        {
            if (purchaseFinishedSignal != null)
            {
                purchaseFinishedSignal.Dispatch(result, productId);
            }
        }
    }
}
