/*
 * Declares one ranked friend row that holds friend data and the user. RefreshCD returns an
 * IEnumerator built from a last send time and an int interval.
 */
using System.Collections;
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IRankItemView : IMediatableView
	{
		FriendData data { get; set; }

		IUser user { get; set; }

		IEnumerator RefreshCD (DateTime lastSendTime, int send_interval);
	}
}
