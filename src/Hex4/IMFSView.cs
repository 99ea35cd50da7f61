/*
 * Friend picker dialog. AddFriends fills it from friend data, an image cache, a per-friend
 * cooldown string map and an int interval. The view raises a string list on send, a cooldown map
 * on onRecoardRequestCD, and close.
 */
using System;
using UnityEngine;

using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IMFSView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action<List<string>> onSend;
		event Action<Dictionary<string, string>> onRecoardRequestCD;
		event Action onClose;

		string titleText { set; }
		string askText { set; }
		string selectAllText { set; }

		void AddFriends(List<FriendData> friendList,
			IImageCachingService imageCache, Dictionary<string, string> friend_request_cd, int request_interval);
	}
}
