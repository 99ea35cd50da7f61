/*
 * Declares a failed-purchase view with retry and close events and write-only title and info texts.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IPurchaseFailedView : IWireableView, IMediatableView
	{
		event Action onRetry;
		event Action onClose;

		string titleText { set; }
		string infoText { set; }
	}
}
