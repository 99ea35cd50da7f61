/*
 * Shows the in-progress message; Refresh copies the text the mediator wrote into infoText onto the
 * label.
 */
namespace Alsanor.Hex4 {
	public class PurchaseInProgressView : WireableView, IPurchaseInProgressView {
		public UILabel infoLabel;

        public string infoText {
            private get;
            set;
        }

        public override void Refresh() {
            infoLabel.text = infoText;
        }
    }
}
