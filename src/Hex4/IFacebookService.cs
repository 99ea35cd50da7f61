/*
 * Declares the Facebook login service. It raises login and logout events and exposes the current
 * FacebookState, user ids and name, friend counts and lists. It also exposes six sub services:
 * basic data, friend scores, images, requests, mfs and companion precharge. It logs in and out,
 * sends app invites with an optional code, returns users with scores for a level, and saves
 * persistent data.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IFacebookService
	{
		event Action onLogin;
		event Action onLogout;

		FacebookState state { get; }
		string userId { get; }
		string facebookId { get; }
		string userName { get; }
		int friendsAmount { get; }
		int friendsPlayingAmount { get; }
		List<FacebookUser> usersPlayingGame { get; }
		List<FacebookUser> friendsNotPlaying { get; }

		FacebookBasicDataSubService basicDataService { get; }
		FacebookFriendScoresSubService friendScoresService { get; }
		FacebookImageService imageService { get; }
		FacebookRequestSubService requestService { get; }
		FacebookMFSSubService mfsService { get; }
		FacebookCompanionPrechargeSubService companionPrechargeService { get; }

		void Login();
		void Logout();
		void AppInvite(string inviteCode = "");
		List<FacebookUser> GetUsersWithScoresForLevel(int levelIndex);
		void SavePersistentData();
	}
}
