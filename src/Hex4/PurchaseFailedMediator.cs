/*
 * Handles the purchase-failed popup: on show it loads the localized title and info into the view
 * and refreshes it. Retry closes this screen, dispatches the payment-started event and asks the
 * payment service to retry. Close reports false to the pending purchase completion handler when
 * one is set.
 */
using UnityEngine;

namespace Alsanor.Hex4 {
	public class PurchaseFailedMediator : ManagedMediator<IPurchaseFailedView> {

        [Inject]
        public IPaymentService payment { get; set; }

        [Inject]
        public IBuyCurrencyEnvironment buyCurrencyEnvironment { get; set; }

		protected override void WireUp() {
            view.onRetry += OnRetry;
            view.onClose += OnClose;
		}

		protected override void TearDown() {
            view.onRetry -= OnRetry;
            view.onClose -= OnClose;
		}

        protected override void OnShow() {
            view.titleText = localizationService.GetText("ui_purchase_failed_title");
            view.infoText = localizationService.GetText("ui_purchase_failed_info");

            // The texts are set before base.OnShow, and Refresh afterwards pushes them to the
            // labels.
            base.OnShow();

            view.Refresh();
        }

        private void OnRetry() {
            audioService.Play(AudioId.NeutralButton);

            managedViewEvent.Dispatch(_screenId + "!Close");
            managedViewEvent.Dispatch("!PaymentStarted");

            payment.RetryToBuy();
        }

        private void OnClose() {
            audioService.Play(AudioId.NeutralButton);

            if(buyCurrencyEnvironment.completeHandler != null) {
                buyCurrencyEnvironment.completeHandler(false);
            }
        }
	}
}
