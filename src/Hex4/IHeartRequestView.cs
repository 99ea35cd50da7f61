/*
 * Declares a request popup whose only events are send and select-all.
 */
using System;

namespace Alsanor.Hex4
{
	public interface IHeartRequestView : IWireableView
	{
		event Action onSend;
		event Action onSelectAll;
	}
}
