/*
 * Declares a popup whose only events are cancel and friend.
 */
using System;

namespace Alsanor.Hex4
{
	public interface IHeartCDView : IWireableView
	{
		event Action onCancel;
		event Action onFriend;
	}
}
