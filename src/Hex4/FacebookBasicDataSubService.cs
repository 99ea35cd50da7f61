using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The logged-in player's Facebook data: their id and name, and their friends, split into
	/// those who play the game (installed) and those who do not. Refresh asks Facebook's Graph
	/// ("/me" with the friends); onBasicDataUpdate fires when an answer changed the data, and
	/// after Clear (logout).
	/// </summary>
	public class FacebookBasicDataSubService
	{
		private const string ME_QUERY = "/me?fields=id,name,first_name,friends.limit(5000){id,name,first_name,installed}";

		private readonly FacebookService _facebook;

		public event Action onBasicDataUpdate = delegate {};

		public FacebookBasicDataSubService(FacebookService facebook)
		{
			_facebook = facebook;
			usersPlayingGame = new List<FacebookUser>();
			friendsNotPlaying = new List<FacebookUser>();
		}

		/// <summary>
		/// The player as a Facebook user (isLocalPlayer); null until the first answer.
		/// </summary>
		public FacebookUser me { get; private set; }
		public List<FacebookUser> usersPlayingGame { get; private set; }
		public List<FacebookUser> friendsNotPlaying { get; private set; }

		public int friendsAmount
		{
			get { return usersPlayingGame.Count + friendsNotPlaying.Count; }
		}

		/// <summary>
		/// The friend (playing or not) or the player with that id; null when unknown.
		/// </summary>
		public FacebookUser FindUser(string facebookId)
		{
			if (string.IsNullOrEmpty(facebookId))
				return null;
			if (me != null && me.facebookId == facebookId)
				return me;
			FacebookUser user = usersPlayingGame.Find(u => u.facebookId == facebookId);
			return user ?? friendsNotPlaying.Find(u => u.facebookId == facebookId);
		}

		public void Refresh()
		{
			_facebook.GraphGet(ME_QUERY, OnBasicData);
		}

		public void Clear()
		{
			me = null;
			usersPlayingGame = new List<FacebookUser>();
			friendsNotPlaying = new List<FacebookUser>();
			onBasicDataUpdate();
		}

		private void OnBasicData(IDictionary<string, object> answer)
		{
			string id = GetString(answer, FBParams.ID);
			if (string.IsNullOrEmpty(id))
			{
				Log.Warning("FACEBOOK : BASIC DATA WITHOUT ID");
				return;
			}

			FacebookUser player = me != null && me.facebookId == id ? me : new FacebookUser(id);
			player.name = GetString(answer, FBParams.NAME);
			player.isLocalPlayer = true;
			player.isPlayingGame = true;

			List<FacebookUser> playing = new List<FacebookUser>();
			List<FacebookUser> notPlaying = new List<FacebookUser>();
			object friends;
			object friendList;
			if (answer.TryGetValue(FBParams.FRIENDS, out friends)
				&& friends is IDictionary<string, object>
				&& ((IDictionary<string, object>)friends).TryGetValue(FBParams.DATA, out friendList)
				&& friendList is IList<object>)
			{
				foreach (object item in (IList<object>)friendList)
				{
					IDictionary<string, object> entry = item as IDictionary<string, object>;
					string friendId = GetString(entry, FBParams.ID);
					if (string.IsNullOrEmpty(friendId))
						continue;
					// Known friends keep their request timers and scores.
					FacebookUser friend = FindUser(friendId) ?? new FacebookUser(friendId);
					friend.name = GetString(entry, FBParams.NAME);
					object installed;
					friend.isPlayingGame = entry.TryGetValue(FBParams.INSTALLED, out installed) && installed is bool && (bool)installed;
					(friend.isPlayingGame ? playing : notPlaying).Add(friend);
				}
			}

			me = player;
			usersPlayingGame = playing;
			friendsNotPlaying = notPlaying;
			Log.Info("FACEBOOK : BASIC DATA " + player.name + " FRIENDS PLAYING " + playing.Count + " NOT PLAYING " + notPlaying.Count);
			onBasicDataUpdate();
		}

		private static string GetString(IDictionary<string, object> dict, string key)
		{
			object value;
			if (dict != null && dict.TryGetValue(key, out value) && value != null)
				return value.ToString();
			return string.Empty;
		}
	}
}
