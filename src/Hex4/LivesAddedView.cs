/*
 * View for the lives-added screen: the mediator sets three write-only text properties, Refresh
 * copies them into the matching labels, and the continue button's OnContinue raises onContinue for
 * the mediator.
 */
using System;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public class LivesAddedView : WireableView, ILivesAddedView
	{
		/* Properties */
		public string titleText { private get; set; }
		public string purchaseSuccessfulText { private get; set; }
		public string buttonContinueText { private get; set; }

		/*Components*/
		public UILabel titleLabel;
		public UILabel textLabel;
		public UILabel buttonLabel;

		public event Action onContinue;

		/* Methods */

		public override void Refresh()
		{
			titleLabel.text = titleText;
			textLabel.text = purchaseSuccessfulText;
			buttonLabel.text = buttonContinueText;
		}
			
		public void OnContinue()
		{
			// Raised without a null check; the mediator subscribes in WireUp.
			onContinue();
		}

	}
}
