/*
 * Runs the currency shop screen. WireUp attaches the view events and payment signals, and TearDown
 * removes them. RefreshView builds one row per priced package when the payment service already has
 * product details; without them it shows a retry button. A retry asks the payment service for
 * product info again, and the status-changed signal redraws the screen once details exist.
 * Selecting a row turns the view's single running row index back into a package and starts a store
 * purchase. Shop open, shop close and buy clicks each go out on the tracking signal, and buy
 * clicks also carry the product id.
 */
using System;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.Utils;
using Pitaya.Services;

namespace Alsanor.Hex4
{
    public class AddCurrencyMediator : ManagedMediator<IAddCurrencyView>
    {
        /// <summary>
        /// Starts true but is overwritten from the activity config on every RefreshView; it decides
        /// whether rows get a discount package and which list DoPackageSelected reads, so a
        /// selection matches what the last refresh drew.
        /// </summary>
        private bool isDiscountActivity = true;
        public AddCurrencyMediator()
        {
        }

        #region Context references
        [Inject]
        public IUser user { get; set; }

        #region Signals
        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }
        #endregion

        #region purchase signals
        [Inject]
        public IPricing pricing { get; set; }

        [Inject]
        public PaymentServiceStatusChangedSignal paymentServiceStatusChanged { get; set; }

        [Inject]
        public IPaymentService payment { get; set; }

        [Inject]
        public ILifeCycleService lifeCycleService { get; set; }

        [Inject]
        public PurchaseFinishedSignal purchaseFinished { get; set; }

        [Inject]
        public TrackPaymentSignal trackPaymentSignal { get; set; }
        #endregion

        [Inject] public IActivityConfig activity { get; set; }

        [Inject]
        public IPitayaService pitayaService
        {
            get;
            set;
        }

        [Inject]
        public ILocalizationService localizationService { get; set; }
        #endregion

        #region Mediator
        /// <summary>
        /// Each subscription here has a matching removal in TearDown, so the two lists must be
        /// changed together or a handler stays attached after the screen goes away.
        /// </summary>
        protected override void WireUp()
        {
            this.view.onClose += this.OnCloseButtonClicked;
            this.view.onBuyClick += OnPackageSelected;
            this.view.onRetry += this.OnRetry;

            this.purchaseFinished.AddListener(this.OnPurchaseFinished);
            this.paymentServiceStatusChanged.AddListener(this.OnPaymentServiceStatusChanged);

            base.WireUp();
        }

        protected override void TearDown()
        {
            this.view.onClose -= this.OnCloseButtonClicked;
            this.view.onBuyClick -= OnPackageSelected;
            this.view.onRetry -= this.OnRetry;

            this.purchaseFinished.RemoveListener(this.OnPurchaseFinished);
            this.paymentServiceStatusChanged.RemoveListener(this.OnPaymentServiceStatusChanged);

            base.TearDown();
        }

        /// <summary>
        /// Any status update redraws the screen once product details exist; updates that arrive
        /// before that do nothing, so the retry button shown by the last refresh stays up.
        /// </summary>
        private void OnPaymentServiceStatusChanged(PaymentService.ProductStatusUpdate productStatusUpdate)
        {
            // The payment service has details about products and price, update the view 
            if (this.payment.hasProductDetails)
                this.RefreshView();
        }

        /// <summary>
        /// Maps the purchase result to a label, with "Cancel" kept for any result other than
        /// Success or Failed.
        /// </summary>
        private void OnPurchaseFinished(PaymentService.PurchaseResult result, string productId)
        {
            string resultString = "Cancel";
            switch (result)
            {
                case PaymentService.PurchaseResult.Success:
                    {
                        resultString = "Success";
                        break;
                    }
                case PaymentService.PurchaseResult.Failed:
                    {
                        resultString = "Failure";
                        break;
                    }
            }
        }

        /// <summary>
        /// Reports the close step before the base removal runs, with every other tracking field
        /// left empty.
        /// </summary>
        public override void OnRemove()
        {
            var dat = new TrackPayment.TrackPaymentData
            {
                step = "shop_close",
                st1 = string.Empty,
                order_id = string.Empty,
                ec = string.Empty,
                em = string.Empty,
                reason = string.Empty
            };

            trackPaymentSignal.Dispatch(dat);

            base.OnRemove();
        }
        #endregion

        #region UI
        /// <summary>
        /// Redraws from scratch: labels are pushed to the view, CleanUp destroys the previous rows,
        /// and only then are products added, so repeated calls from the status signal do not
        /// duplicate rows.
        /// </summary>
        public override void RefreshView()
        {
            view.localizationService = localizationService;
            // Read before DisplayProducts so that both the rows and later purchase lookups use the
            // current activity setting.
            isDiscountActivity = activity.discountCurrency;
            view.retryText = localizationService.GetText("button_addcurrency_retry");
            view.captionText = localizationService.GetText("ui_addcurrency_caption");

            view.addMore = localizationService.GetText("ui_anything_more");
            view.addNoMore = localizationService.GetText("ui_addcoin_no_more");

            bool shouldShowRetryButton = false;
            view.CleanUp();

            if (this.payment.hasProductDetails)
            {
                this.DisplayProducts();

                // Sent on every refresh that finds product details, so each redraw triggered by a
                // status update reports the open step again.
                var dat = new TrackPayment.TrackPaymentData
                {
                    step = "shop_open",
                    st1 = string.Empty,
                    order_id = string.Empty,
                    ec = string.Empty,
                    em = string.Empty,
                    reason = string.Empty
                };
                trackPaymentSignal.Dispatch(dat);
            }
            else
            {
                // No product details yet, so the list stays empty and only the retry button is
                // offered.
                shouldShowRetryButton = true;
            }

            // The payment service returned NO products, present a retry button (once user touches retry, hide it and trigger the request again)
            view.ShowRetryButton(shouldShowRetryButton);
            // The view's Refresh activates the rows just added and sizes the background by the
            // number of rows.
            view.Refresh();

            audioService.Play(AudioId.MenuAppearance);
        }

        /// <summary>
        /// Hides the button before asking, so it cannot be pressed again while a request is
        /// pending; the answer comes back through the status-changed signal, which redraws once
        /// details are available.
        /// </summary>
        private void OnRetry()
        {
            this.view.ShowRetryButton(false);
            this.payment.RequestProductInfo(this.pricing.products);
        }

        /// <summary>
        /// Redraws the rows on new data, or brings back the retry button when retrieval failed,
        /// without touching the other labels.
        /// </summary>
        private void OnPaymentServiceStatusChange(PaymentService.ProductStatusUpdate statusUpdate)
        {
            if (PaymentService.ProductStatusUpdate.NewDataAvailable == statusUpdate)
            {
                this.view.CleanUp();
                this.DisplayProducts();
            }
            else if (PaymentService.ProductStatusUpdate.FailedToRetrieve == statusUpdate)
            {
                // failed to receive anything, let user retry by showing the correct view.
                this.view.ShowRetryButton(true);
            }
        }

        // Generate UI components to display available products.
        private void DisplayProducts()
        {
            // One running index spans both loops: first-purchase packages take the first indices
            // and regular packages follow. For example, 2 first packages and 4 regular ones get
            // rows 0-1 and then 2-5. DoPackageSelected reverses this numbering.
            System.Collections.Generic.IList<CurrencyPackage> currentPackages = null;
            int packageLen = 0;
            int index = 0;

            // First-purchase packages are listed only while the user still qualifies for the first
            // currency discount.
            if (user.isFirstCurrencyDiscount)
            {
                currentPackages = pricing.firstPackages;
                packageLen = currentPackages.Count;

                for (int i = 0; i < packageLen; i++)
                {
                    // Store price data is written onto the package objects held by pricing, so the
                    // view reads the real price from the package it is handed.
                    CurrencyPackage package = currentPackages[i];

                    package.realPricePrefix = payment.GetPricePrefix(package.productIdentifier);
                    package.realPriceText = payment.GetPrice(package.productIdentifier);
                    package.realPriceAmount = payment.GetPriceAmount(package.productIdentifier);


                    var resourceText = localizationService.GetText("ui_anything_more");
                    bool isLongConfiguration = Alsanor.Utils.Language.IsJapanese;
                    // With the discount activity on, the same first package is passed as both
                    // origin and discount package; otherwise the discount argument is null.
                    view.AddPackage(index++, isLongConfiguration, resourceText, package,
                        isDiscountActivity ? pricing.firstPackages[i] : null);
                }
            }

            // Regular packages are always listed, after any first-purchase rows.
            currentPackages = pricing.packages;
            packageLen = currentPackages.Count;

            for (int i = 0; i < packageLen; i++)
            {
                CurrencyPackage package = currentPackages[i];

                package.realPricePrefix = payment.GetPricePrefix(package.productIdentifier);
                package.realPriceText = payment.GetPrice(package.productIdentifier);
                package.realPriceAmount = payment.GetPriceAmount(package.productIdentifier);


                var resourceText = localizationService.GetText("ui_anything_more");
                bool isLongConfiguration = Alsanor.Utils.Language.IsJapanese;
                // pricing.discountPackages is indexed with the same i as pricing.packages, so the
                // two lists must line up entry by entry and be at least as long.
                view.AddPackage(index++, isLongConfiguration, resourceText, package,
                    isDiscountActivity ? pricing.discountPackages[i] : null);
            }

            // Repositions the grid once, after all rows have been added.
            view.LayoutPackages();
        }
        #endregion

        #region UI Listeners
        private void OnCloseButtonClicked()
        {
            audioService.Play(AudioId.NeutralButton);
            // The close request is an event string built from this screen's id.
            managedViewEvent.Dispatch(_screenId + "!Close");
        }

        /// <summary>
        /// With the Japanese language flag set, the purchase starts only from inside the server
        /// ping's callback; in every other case it starts at once.
        /// </summary>
        void OnPackageSelected(int id)
        {
            if (Alsanor.Utils.Language.IsJapanese)
            {
                pitayaService.pingServer((string json) =>
                {
                    DoPackageSelected(id);
                }, true);
            }
            else
            {
                DoPackageSelected(id);
            }
        }

        /// <summary>
        /// Turns the flat row index back into a package. An id below the first-package count
        /// selects that first package; a larger id is shifted down by the count and looked up in
        /// the discount or regular list. For example, with 2 first packages, id 3 becomes index 1.
        /// </summary>
        void DoPackageSelected(int id)
        {
            audioService.Play(AudioId.NeutralButton);
            CurrencyPackage package = null;

            if (user.isFirstCurrencyDiscount)
            {
                // This branch runs only when first-purchase rows were drawn, which keeps the
                // offset consistent with DisplayProducts.
                if (id < pricing.firstPackages.Count)
                {
                    package = pricing.firstPackages[id];
                }
                else
                {
                    id -= pricing.firstPackages.Count;
                }
            }

            if (package == null)
            {
                // Uses the discount list when the activity flag was on at the last refresh, the
                // same list whose package that row displayed.
                if (isDiscountActivity)
                {
                    package = pricing.discountPackages[id];
                }
                else
                {
                    package = pricing.packages[id];
                }
            }

            //Prevent any more clicks
            managedViewEvent.Dispatch("!PaymentStarted");

            // The buy click is tracked with the product id before the store purchase is started.
            var dat = new TrackPayment.TrackPaymentData
            {
                step = "click_buy_button",
                st1 = package.productIdentifier,
                order_id = string.Empty,
                ec = string.Empty,
                em = string.Empty,
                reason = string.Empty
            };
            trackPaymentSignal.Dispatch(dat);

            // use the ios or android store to buy the product
            this.payment.Buy(package.productIdentifier);
        }
        #endregion
    }
}
