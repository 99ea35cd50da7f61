/*
 * Drives the purchase-successful popup: the localized title and info are set before base.OnShow
 * and shown by Refresh. Closing plays the button sound and calls the pending completion handler
 * with false when one is set, leaving it assigned.
 */
using UnityEngine;

namespace Alsanor.Hex4 {
	public class PurchaseSuccessfulMediator : ManagedMediator<IPurchaseSuccessfulView> {

        [Inject]
        public IBuyCurrencyEnvironment buyCurrencyEnvironment { get; set; }

		protected override void WireUp() {
            view.onClose += OnClose;
		}

		protected override void TearDown() {
            view.onClose -= OnClose;
		}

        protected override void OnShow() {
            view.titleText = localizationService.GetText("ui_purchase_successful_title");
            view.infoText = localizationService.GetText("ui_purchase_successful_info");

            base.OnShow();

            view.Refresh();
        }

        private void OnClose() {
            audioService.Play(AudioId.NeutralButton);

            if(buyCurrencyEnvironment.completeHandler != null) {
                buyCurrencyEnvironment.completeHandler(false);
            }
        }
    }
}
