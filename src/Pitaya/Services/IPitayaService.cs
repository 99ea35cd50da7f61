namespace Pitaya.Services
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Alsanor.Foundation.Json;
	using Alsanor.Hex4;

	/// <summary>
	/// The game server's client (friends, ranking, mail, invites, check-in, economy sync, logs).
	/// Every request answers through its RestfulCallback with the server's JSON text; a null
	/// callback means the answer is not wanted. isOnCommunication is true while a request is out,
	/// and the two signals report the server's answers and failures to the app.
	/// HeadlessPitayaService implements it without a server.
	/// </summary>
	public interface IPitayaService
	{
		ServerCommunicationErrorSignal serverCommunicationErrorSignal { set; }
		ServerCommunicationSignal serverCommunicationSignal { set; }

		bool isOnCommunication { get; set; }

		/// <summary>
		/// The server's activity (event) settings, read by RefreshFromConfig; null until the
		/// server sent them.
		/// </summary>
		JSONNode activityArray { get; set; }

		void AssociateWithFacebook(string fb_id);

		void call_api(string query, string uid, RestfulCallback callback = null, Dictionary<string, string> formData = null, bool netScout = false);

		void shareScreenShot(SocialType socialType, string caption, string url);
		void shareImage(SocialType socialType, string caption, string url, string imagepath);

		void getFriendList(FriendType type, RestfulCallback callback = null);
		void syncFBFriendIds(string fbids);
		void getRankList(int page, string cur_name, string cur_avatar, int cur_level, int cur_stars, RestfulCallback callback = null);
		void getSBSBind(string sbs_user_id, RestfulCallback callback = null);
		void getInviteCode(SocialType socialType, RestfulCallback callback);
		void inviteShare(SocialType socialType);
		void addFriendByCode(string inviteCode, RestfulCallback callback = null);
		void getInviteCount(RestfulCallback callback = null);
		void addFriendById(string friendID, RestfulCallback callback = null);
		void searchByCode(string inviteCode, RestfulCallback callback = null);
		void deleteFriend(string fids, RestfulCallback callback = null);
		void getLevelScore(int level, int count = 3, RestfulCallback callback = null);

		void sendMail(string sendType, string fids, int num = 1, RestfulCallback callback = null);
		void recieveMail(string mail_id, RestfulCallback callback = null);
		void getMailList(RestfulCallback callback = null);
		void getMailCount(RestfulCallback callback = null);

		void syncPlayerData(string userName, string avatar, int totalstars, int levels, int current_level, int level_stars, int level_score, int recieve_heart, RestfulCallback callback = null, bool netScout = false);
		void syncEcnomicLaw(EcnomicLawData data, string source, RestfulCallback callback = null);

		void loadTextureFile(string localfile, string remoteFile, Action<Texture> doneAction);

		void getFBBind(string fb_id, RestfulCallback callback = null);
		void pushLog(Dictionary<string, string> formData = null);
		void friendRequest(string friendID, RestfulCallback callback = null);
		void friendAccept(string friendID, RestfulCallback callback = null);
		void pingServer(RestfulCallback callback = null, bool netScout = true);
		void checkIn(RestfulCallback callback = null, bool netScout = true);
		void getCheckIn(RestfulCallback callback = null, bool netScout = true);
		void getActivitySwitch(RestfulCallback callback = null, bool netScout = true);
	}
}
