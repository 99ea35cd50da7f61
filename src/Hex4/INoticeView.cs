/*
 * Declares a wireable, mediatable view that raises two parameterless events, onCancel and
 * onNotice.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface INoticeView : IWireableView, IMediatableView
	{
		event Action onCancel;
		event Action onNotice;
	}
}
