/*
 * Declares a successful-purchase view with a close event and write-only title and info texts.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IPurchaseSuccessfulView : IWireableView, IMediatableView
	{
		event Action onClose;
		string titleText { set; }
		string infoText { set; }
	}
}
