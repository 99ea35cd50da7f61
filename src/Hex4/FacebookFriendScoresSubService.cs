using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Pitaya.Services;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The level scores of the player's Facebook friends who play. The game server keeps every
	/// player's best scores and knows their Facebook ids (AssociateWithFacebook,
	/// syncFBFriendIds), so a level's scores are asked from it ("score/level", the level
	/// number) the first time the level is wanted, and again after Refresh. The answer's entries
	/// whose fb_id is a playing friend or the player set that user's score for the level;
	/// onFriendScoresUpdate then fires, and the callers ask again.
	/// </summary>
	public class FacebookFriendScoresSubService
	{
		private const int SCORES_PER_LEVEL = 100;

		private readonly FacebookService _facebook;
		private readonly HashSet<int> _askedLevels = new HashSet<int>();

		public event Action onFriendScoresUpdate = delegate {};

		public FacebookFriendScoresSubService(FacebookService facebook)
		{
			_facebook = facebook;
		}

		/// <summary>
		/// The playing friends and the player that have a score on the level (by index); empty
		/// while logged out or before the server answered.
		/// </summary>
		public List<FacebookUser> GetUsersWithScoresForLevel(int levelIndex)
		{
			List<FacebookUser> users = new List<FacebookUser>();
			if (_facebook.state != FacebookState.LoggedIn)
				return users;

			if (!_askedLevels.Contains(levelIndex))
				AskLevel(levelIndex);

			FacebookBasicDataSubService basicData = _facebook.basicDataService;
			if (basicData.me != null && basicData.me.HasScoreForLevel(levelIndex))
				users.Add(basicData.me);
			foreach (FacebookUser friend in basicData.usersPlayingGame)
			{
				if (friend.HasScoreForLevel(levelIndex))
					users.Add(friend);
			}
			return users;
		}

		/// <summary>
		/// Forgets which levels were asked, so each is asked again when next wanted.
		/// </summary>
		public void Refresh()
		{
			_askedLevels.Clear();
			onFriendScoresUpdate();
		}

		private void AskLevel(int levelIndex)
		{
			IPitayaService pitaya = _facebook.pitayaService;
			if (pitaya == null)
				return;
			_askedLevels.Add(levelIndex);
			pitaya.getLevelScore(levelIndex + 1, SCORES_PER_LEVEL, json => OnLevelScores(levelIndex, json));
		}

		private void OnLevelScores(int levelIndex, string json)
		{
			try
			{
				JSONNode answer = JSON.Deserialize(json);
				if (answer == null || answer.GetInt("status", 0) != PitayaService.STATUS_OK)
				{
					_askedLevels.Remove(levelIndex);
					return;
				}
				bool changed = false;
				JSONArray entries = answer.GetCollection("content");
				if (entries != null)
				{
					foreach (JSONNode entry in entries)
					{
						FacebookUser user = _facebook.basicDataService.FindUser(entry.GetString("fb_id"));
						if (user != null && user.isPlayingGame)
							changed |= user.SetScore(levelIndex, entry.GetInt("score", 0));
					}
				}
				if (changed)
					onFriendScoresUpdate();
			}
			catch (Exception e)
			{
				_askedLevels.Remove(levelIndex);
				Log.Warning("FACEBOOK : FRIEND SCORES UNREADABLE " + json, e.Message);
			}
		}
	}
}
