/*
 * While wired up, listens for the purchase-finished signal. Whatever the result or product, it
 * queues work through Loom.QueueOnMainThread with 0.5f. That work dispatches this screen's
 * PurchaseOver event and then calls the completion handler with true.
 */
using UnityEngine;

namespace Alsanor.Hex4 {
	public class PurchaseInProgressMediator : ManagedMediator<IPurchaseInProgressView> {

        [Inject]
        public PurchaseFinishedSignal purchaseFinished { get; set; }

        [Inject]
        public IBuyCurrencyEnvironment buyCurrencyEnvironment { get; set; }

		protected override void WireUp() {
            purchaseFinished.AddListener(OnPurchaseFinished);
		}

		protected override void TearDown() {
            purchaseFinished.RemoveListener(OnPurchaseFinished);
		}

        public override void RefreshView() {
            view.infoText = localizationService.GetText("ui_purchase_in_progress_info");

            view.Refresh();
        }

        private void OnPurchaseFinished(PaymentService.PurchaseResult result, string productId) {
            string target = "PurchaseOver";

            Loom.QueueOnMainThread(() => {
                managedViewEvent.Dispatch(_screenId + "!" + target);

                // The handler is cleared after its call, so a repeated signal does not invoke it a
                // second time.
                if(buyCurrencyEnvironment.completeHandler != null) {
                    buyCurrencyEnvironment.completeHandler(true);
                    buyCurrencyEnvironment.completeHandler = null;
                }
            }, 0.5f);
        }
	}
}
