/*
 * Declares a friend ranking view. It raises events for paging, loading, invites, search, code
 * input, sending and receiving hearts, deleting a friend and Facebook login. It holds the page
 * number, page total, send interval and friend list, and it refreshes friends from an image cache,
 * the user, a Facebook state and a string-to-string send cooldown map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IRankView : IWireableView, IMediatableView
	{

		event Action onCancel;
		event Action onInvite;
		event Action onNextPage;
		event Action onLastPage;
		event Action onLoadData;
		event Action onUpdateInviteData;
		event Action onSearch;
		event Action onInputCode;
		event Action<IRankItemView> onSendHeart;
		event Action<IRankItemView> onReceiveHeart;
		/// <summary>
		/// onDeleteFriend carries the concrete RankItemView, while the heart events carry
		/// IRankItemView.
		/// </summary>
		event Action<RankItemView> onDeleteFriend;
		event Action onFacebookLogin;


		bool IsNextPageVisible { set; }

		bool IsLastPageVisible { set; }

		int PageNum { get; set; }

		int PageTotal { get; set; }

		int send_interval { get; set; }

		string friendPoint { set; }

		List<FriendData> friends { get; set; }

		void RefreshFriends (IImageCachingService imageCache, IUser user, FacebookState fb_state, Dictionary<string, string> send_cd);

		void ConfirmDeleteFriend (string fid);

		void RemoveFacebook ();

		/// <summary>
		/// ShowInputCodeBt takes two flags, one for visibility and one for whether the user was
		/// invited.
		/// </summary>
		void ShowInputCodeBt (bool show, bool isInvited);

		void SetInviteProgress (int num, List<int> gift_list, ILocalizationService localizationService);
	}
}
