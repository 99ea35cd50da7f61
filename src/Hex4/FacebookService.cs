using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Facebook.MiniJSON;
using Alsanor.Utils;
using Pitaya.Services;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The player's Facebook login and what comes with it (their friends, friends' scores,
	/// requests, pictures), split across the sub services. Facebook is reached through server,
	/// the one connection point (route and JSON request in, JSON answer out), where a Facebook
	/// stand-in can be plugged in; while nothing is plugged in Facebook cannot be reached and the
	/// player is never logged in. Calls:
	/// "login" {"permissions"} answers {"user_id", "access_token"}, or {"cancelled": true} or
	/// {"error"};
	/// "logout" {"access_token"};
	/// "graph/get" {"path", "access_token"} answers the Graph API's object for path;
	/// "graph/delete" {"path", "access_token"};
	/// "apprequests/send" {"message", "title", "to", "data" (JSON text), "access_token"} answers
	/// {"request", "to"}.
	/// The login (access token) is kept in the persistent data path, so the next start resumes it
	/// when Facebook still accepts the token; the companion helpers and the request timers are
	/// kept there too (SavePersistentData).
	/// </summary>
	public class FacebookService : MonoBehaviour, IFacebookService
	{
		private static readonly string[] READ_PERMISSIONS = { "public_profile", "user_friends" };
		private const string PERSISTENT_DATA_FILENAME = "facebookServicePersistentData";
		private const string VERIFY_QUERY = "/me?fields=id";

		public static Func<string, string, string> server { get; set; }

		public event Action onLogin = delegate {};
		public event Action onLogout = delegate {};

		private readonly object _lock = new object();
		private readonly List<Action> _answers = new List<Action>();
		private readonly List<Action> _delivering = new List<Action>();

		private PersistentData<FacebookServiceData> _persistentData;
		private LifeCycleService _lifeCycleService;
		private string _accessToken;

		public FacebookState state { get; private set; }
		public string userId { get; private set; }

		public string facebookId
		{
			get { return basicDataService.me == null ? string.Empty : basicDataService.me.facebookId; }
		}

		public string userName
		{
			get { return basicDataService.me == null ? string.Empty : basicDataService.me.name; }
		}

		public int friendsAmount
		{
			get { return basicDataService.friendsAmount; }
		}

		public int friendsPlayingAmount
		{
			get { return basicDataService.usersPlayingGame.Count; }
		}

		public List<FacebookUser> usersPlayingGame
		{
			get { return basicDataService.usersPlayingGame; }
		}

		public List<FacebookUser> friendsNotPlaying
		{
			get { return basicDataService.friendsNotPlaying; }
		}

		public FacebookBasicDataSubService basicDataService { get; private set; }
		public FacebookFriendScoresSubService friendScoresService { get; private set; }
		public FacebookImageService imageService { get; private set; }
		public FacebookRequestSubService requestService { get; private set; }
		public FacebookMFSSubService mfsService { get; private set; }
		public FacebookCompanionPrechargeSubService companionPrechargeService { get; private set; }

		/// <summary>
		/// The services beside this one on the Services object that the sub services use.
		/// </summary>
		public ImageCachingService imageCache { get; private set; }
		public IPitayaService pitayaService { get; private set; }

		private void Awake()
		{
			state = FacebookState.LoggedOut;
			userId = string.Empty;

			basicDataService = new FacebookBasicDataSubService(this);
			friendScoresService = new FacebookFriendScoresSubService(this);
			imageService = new FacebookImageService(this);
			requestService = new FacebookRequestSubService(this);
			mfsService = new FacebookMFSSubService(this);
			companionPrechargeService = new FacebookCompanionPrechargeSubService(this);
			basicDataService.onBasicDataUpdate += OnBasicDataUpdate;

			imageCache = GetComponent<ImageCachingService>();
			pitayaService = GetComponent<PitayaService>();
			_lifeCycleService = GetComponent<LifeCycleService>();

			string path = Path.Combine(Alsanor.ThreadSafe.Unity3D.Paths.PersistentDataPath, PERSISTENT_DATA_FILENAME);
			_persistentData = new PersistentData<FacebookServiceData>(path);
			_persistentData.Load();
			companionPrechargeService.helpers = _persistentData.data.helpers;
		}

		private void Start()
		{
			// A login of an earlier run is resumed when Facebook still takes its token.
			FacebookServiceData data = _persistentData.data;
			if (string.IsNullOrEmpty(data.accessToken))
				return;
			state = FacebookState.LoggingIn;
			Ask("graph/get", new Dictionary<string, object> { { "path", VERIFY_QUERY }, { "access_token", data.accessToken } },
				answer => LoggedIn(data.accessToken, data.userId),
				error => {
					Log.Info("FACEBOOK : EARLIER LOGIN NOT RESUMED (" + error + ")");
					state = FacebookState.LoggedOut;
				});
		}

		private void Update()
		{
			lock (_lock)
			{
				_delivering.AddRange(_answers);
				_answers.Clear();
			}
			foreach (Action answer in _delivering)
			{
				try
				{
					answer();
				}
				catch (Exception e)
				{
					Log.Error("FACEBOOK : ANSWER HANDLER FAILED", e.ToString());
				}
			}
			_delivering.Clear();
		}

		public void Login()
		{
			if (state != FacebookState.LoggedOut)
				return;
			Log.Info("FACEBOOK : LOGGING IN ...");
			state = FacebookState.LoggingIn;
			SetLifeCycleMode(LifeCycleService.Mode.Native);
			Ask("login", new Dictionary<string, object> { { "permissions", READ_PERMISSIONS } },
				answer => {
					SetLifeCycleMode(LifeCycleService.Mode.Unity);
					string token = GetString(answer, "access_token");
					string id = GetString(answer, "user_id");
					if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(id))
					{
						Log.Info("FACEBOOK : LOGIN CANCELLED");
						state = FacebookState.LoggedOut;
						return;
					}
					LoggedIn(token, id);
				},
				error => {
					SetLifeCycleMode(LifeCycleService.Mode.Unity);
					Log.Info("FACEBOOK : LOGIN FAILED (" + error + ")");
					state = FacebookState.LoggedOut;
				});
		}

		public void Logout()
		{
			if (state == FacebookState.LoggedOut)
				return;
			Log.Info("FACEBOOK : LOGGING OUT");
			Ask("logout", new Dictionary<string, object> { { "access_token", _accessToken } }, null, null);

			_accessToken = null;
			userId = string.Empty;
			state = FacebookState.LoggedOut;
			_persistentData.data.accessToken = null;
			_persistentData.data.userId = null;
			SavePersistentData();

			basicDataService.Clear();
			requestService.Clear();
			friendScoresService.Refresh();
			onLogout();
		}

		/// <summary>
		/// Invites the friends who do not play yet, with the player's invite code in the request.
		/// </summary>
		public void AppInvite(string inviteCode = "")
		{
			List<string> ids = new List<string>();
			foreach (FacebookUser friend in friendsNotPlaying)
				ids.Add(friend.facebookId);
			if (state != FacebookState.LoggedIn || ids.Count == 0)
			{
				Log.Info("FACEBOOK : NO FRIEND TO INVITE");
				return;
			}
			Dictionary<string, object> data = new Dictionary<string, object> { { FBParams.TYPE, "invite" }, { "code", inviteCode } };
			SendAppRequest("Play Hex4 with me! Invite code: " + inviteCode, ids, "Hex4", data, null);
		}

		public List<FacebookUser> GetUsersWithScoresForLevel(int levelIndex)
		{
			return friendScoresService.GetUsersWithScoresForLevel(levelIndex);
		}

		/// <summary>
		/// Saves the login, the companion helpers and the request timers of the known friends.
		/// </summary>
		public void SavePersistentData()
		{
			FacebookServiceData data = _persistentData.data;
			data.helpers = companionPrechargeService.helpers;
			foreach (FacebookUser friend in basicDataService.usersPlayingGame)
				StoreTimers(data, friend);
			foreach (FacebookUser friend in basicDataService.friendsNotPlaying)
				StoreTimers(data, friend);
			_persistentData.Write();
		}

		#region Facebook calls

		/// <summary>
		/// Reads a Graph API path of the logged-in player; onAnswer gets the answer's object in a
		/// following frame. Nothing is asked while logged out; a failure is only logged.
		/// </summary>
		public void GraphGet(string path, Action<IDictionary<string, object>> onAnswer)
		{
			if (state != FacebookState.LoggedIn)
				return;
			Ask("graph/get", new Dictionary<string, object> { { "path", path }, { "access_token", _accessToken } }, onAnswer,
				error => Log.Warning("FACEBOOK : " + path + " FAILED", error));
		}

		public void GraphDelete(string path)
		{
			if (state != FacebookState.LoggedIn)
				return;
			Ask("graph/delete", new Dictionary<string, object> { { "path", path }, { "access_token", _accessToken } }, null,
				error => Log.Warning("FACEBOOK : DELETE " + path + " FAILED", error));
		}

		/// <summary>
		/// Sends a request to the friends in to; onSent gets the ids Facebook sent it to.
		/// </summary>
		public void SendAppRequest(string message, List<string> to, string title, IDictionary<string, object> data, Action<List<string>> onSent)
		{
			if (state != FacebookState.LoggedIn)
				return;
			Dictionary<string, object> body = new Dictionary<string, object> {
				{ "message", message },
				{ "title", title },
				{ "to", to },
				{ "data", Json.Serialize(data ?? new Dictionary<string, object>()) },
				{ "access_token", _accessToken }
			};
			Ask("apprequests/send", body,
				answer => {
					List<string> recipients = new List<string>();
					object sentTo;
					if (answer.TryGetValue("to", out sentTo) && sentTo is IList<object>)
					{
						foreach (object id in (IList<object>)sentTo)
							recipients.Add(id.ToString());
					}
					if (onSent != null)
						onSent(recipients);
				},
				error => Log.Warning("FACEBOOK : REQUEST NOT SENT", error));
		}

		/// <summary>
		/// Sends the call and hands its answer (or the reason it failed) on in a following frame.
		/// </summary>
		private void Ask(string route, Dictionary<string, object> body, Action<IDictionary<string, object>> onAnswer, Action<string> onError)
		{
			IDictionary<string, object> answer = null;
			string error = null;
			Func<string, string, string> send = server;
			if (send == null)
			{
				error = "Facebook not reachable";
			}
			else
			{
				try
				{
					answer = Json.Deserialize(send(route, Json.Serialize(body))) as IDictionary<string, object>;
					if (answer == null)
						error = "unreadable answer";
					else if (answer.ContainsKey("error"))
						error = Convert.ToString(answer["error"]);
				}
				catch (Exception e)
				{
					error = e.Message;
				}
			}
			lock (_lock)
			{
				_answers.Add(() => {
					if (error != null)
					{
						if (onError != null)
							onError(error);
					}
					else if (onAnswer != null)
					{
						onAnswer(answer);
					}
				});
			}
		}

		#endregion

		private void LoggedIn(string accessToken, string id)
		{
			_accessToken = accessToken;
			userId = id;
			state = FacebookState.LoggedIn;
			_persistentData.data.accessToken = accessToken;
			_persistentData.data.userId = id;
			_persistentData.Write();
			Log.Info("FACEBOOK : LOGGED IN AS " + id);

			if (pitayaService != null)
				pitayaService.AssociateWithFacebook(id);
			onLogin();
			basicDataService.Refresh();
			requestService.Refresh();
		}

		private void OnBasicDataUpdate()
		{
			Dictionary<string, Dictionary<string, int>> timers = _persistentData.data.requestTimers;
			foreach (FacebookUser friend in basicDataService.usersPlayingGame)
				RestoreTimers(timers, friend);
			foreach (FacebookUser friend in basicDataService.friendsNotPlaying)
				RestoreTimers(timers, friend);
			friendScoresService.Refresh();
		}

		private static void RestoreTimers(Dictionary<string, Dictionary<string, int>> timers, FacebookUser friend)
		{
			Dictionary<string, int> saved;
			if (timers == null || !timers.TryGetValue(friend.facebookId, out saved))
				return;
			foreach (KeyValuePair<string, int> timer in saved)
			{
				if (friend.GetRequestTimer(timer.Key) < timer.Value)
					friend.requestTimers[timer.Key] = timer.Value;
			}
		}

		private static void StoreTimers(FacebookServiceData data, FacebookUser friend)
		{
			if (friend.requestTimers == null || friend.requestTimers.Count == 0)
				return;
			if (data.requestTimers == null)
				data.requestTimers = new Dictionary<string, Dictionary<string, int>>();
			data.requestTimers[friend.facebookId] = new Dictionary<string, int>(friend.requestTimers);
		}

		private void SetLifeCycleMode(LifeCycleService.Mode mode)
		{
			if (_lifeCycleService != null)
				_lifeCycleService.mode = mode;
		}

		private static string GetString(IDictionary<string, object> dict, string key)
		{
			object value;
			return dict != null && dict.TryGetValue(key, out value) && value != null ? value.ToString() : null;
		}

		private class FacebookServiceData
		{
			public FacebookServiceData()
			{
				helpers = new Dictionary<int, List<string>>();
				requestTimers = new Dictionary<string, Dictionary<string, int>>();
			}

			public string accessToken { get; set; }
			public string userId { get; set; }
			public Dictionary<int, List<string>> helpers { get; set; }
			public Dictionary<string, Dictionary<string, int>> requestTimers { get; set; }
		}
	}
}
