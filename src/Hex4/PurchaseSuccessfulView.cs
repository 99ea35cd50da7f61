/*
 * Displays the success texts written by the mediator through Refresh; a close click, unless
 * LockUI(0.4f) refuses it, raises onClose through the DelayInvoke coroutine.
 */
using System;

namespace Alsanor.Hex4 {
	public class PurchaseSuccessfulView : WireableView, IPurchaseSuccessfulView {
		public UILabel titleLabel;
		public UILabel infoLabel;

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

        public void OnClose() {
            if(!LockUI(0.4f)) {
                return;
            }
            StartCoroutine(DelayInvoke(onClose));
        }
    }
}
