/*
 * Declares a friend search view. It raises string-carrying search and add-friend events plus
 * cancel, invite and four channel events. It holds an invite code, a default search text and
 * friend data, and it can refresh a found friend, clear the input and refresh the code.
 */
using System;
using Alsanor.Strange.Mediators;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface ISearchView : IWireableView, IMediatableView
	{
		event Action onCancel;
		event Action<string> onSearch;
		event Action<string> onAddFriend;
		event Action onFaceBook;
		event Action onInviteOther;
		event Action onLine;
		event Action onTwitter;
		event Action onMessage;

		string invite_code { get; set;}
		string search_default_txt { get; set; }

		/// <summary>
		/// isInviteOK defaults to false, so callers that leave it out pass false.
		/// </summary>
		void RefreshFriends (FriendData friend, IImageCachingService imageCache, IUser user, bool isInviteOK = false);

		void ClearInput();

		void RefreshInviteCode (string code);

		FriendData data { get; set; }
	}
}
