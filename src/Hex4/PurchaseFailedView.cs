/*
 * Holds the failed-purchase labels: the mediator writes titleText and infoText, and Refresh copies
 * them into the labels. Retry and close clicks, when LockUI(0.4f) allows, raise their events at
 * once rather than through a delayed coroutine.
 */
using System;

namespace Alsanor.Hex4 {
	public class PurchaseFailedView : WireableView, IPurchaseFailedView {
		public UILabel titleLabel;
		public UILabel infoLabel;

        public event Action onRetry;
        public event Action onClose;

        public string titleText {
            private get;
            set;
        }

        public string infoText {
            private get;
            set;
        }
        public override void Refresh() {
            titleLabel.text = titleText;
            infoLabel.text = infoText;
        }

        public void OnRetry() {
            if(!LockUI(0.4f)) {
                return;
            }
            onRetry();
        }

        public void OnClose() {
            if(!LockUI(0.4f)) {
                return;
            }
            onClose();
        }
    }
}
