/*
 * Declares a selection view with a cancel event and a select event that carries a string.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface ISNSSelectView : IWireableView, IMediatableView
	{
		event Action onCancel;
		event Action<string> onSNSSelect;
	}
}
