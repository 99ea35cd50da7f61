/*
 * Declares a popup with title, purchase and continue texts, an icon index and an onContinue event.
 */
using System;

namespace Alsanor.Hex4
{
	public interface IEnergyAddedView : IWireableView
	{
		event Action onContinue;

		string titleText { set; }
		string purchaseSuccessfulText { set; }
		string buttonContinueText { set; }
		int iconIndex { get; set;}
	}
}
