namespace Pitaya.Services{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using UnityEngine;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using Alsanor.Foundation.Json;
	using Alsanor.DeviceInfo;
	using Alsanor.Hex4;

	/// <summary>
	/// The game server's client. Every request is a route ("friend/list", "mail/send" ...) and a
	/// JSON object with the player's ids added (uid, sbs_user_id, channel, version); it goes to
	/// server, the one connection point, where the game server (or its stand-in) is plugged in,
	/// and the server's JSON answer ({"status": 200, ...}) goes to the request's callback in a
	/// following frame. While nothing is plugged in, or when the server throws, the request fails
	/// as with no network: a request watched by the net scout (netScout) reports the failure on
	/// serverCommunicationErrorSignal with a retry, any other gets {"status": 0, "error"}.
	/// Watched requests also report their start (false) and their answer (true) on
	/// serverCommunicationSignal, and the statuses 1001 (kicked off) and 10001 (maintenance)
	/// as errors.
	/// </summary>
	public class PitayaService : MonoBehaviour, IPitayaService
	{
		public const int STATUS_OK = 200;
		public const int STATUS_NO_NETWORK = 0;
		public const int STATUS_KICKED_OFF = 1001;
		public const int STATUS_MAINTENANCE = 10001;

		/// <summary>
		/// The game server: takes a route and the request's JSON text and gives the answer's JSON
		/// text; throws when it cannot answer. Null means not connected.
		/// </summary>
		public static Func<string, string, string> server { get; set; }

		public static string clipboardText { get; private set; }

		private readonly object _lock = new object();
		private readonly List<Action> _answers = new List<Action>();
		private readonly List<Action> _delivering = new List<Action>();
		private int _pending;

		public ServerCommunicationErrorSignal serverCommunicationErrorSignal{private get;set;}
		public ServerCommunicationSignal serverCommunicationSignal{private get;set;}

		public bool isOnCommunication{get;set;}

		public JSONNode activityArray{get;set;}

		/// <summary>
		/// The player as the game server knows them: this device's id.
		/// </summary>
		public string uid
		{
			get { return DeviceId.uniqueIdentifier; }
		}

		/// <summary>
		/// The native plug-in's copy to the device clipboard; here the text is kept in
		/// clipboardText.
		/// </summary>
		public static void _UtilityPlugin_copyClipbord(string text)
		{
			clipboardText = text;
			Log.Info("PITAYA : COPIED TO CLIPBOARD " + text);
		}

		private void Start()
		{
			getActivitySwitch(null, false);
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
					Log.Error("PITAYA : ANSWER HANDLER FAILED", e.ToString());
				}
			}
			_delivering.Clear();
		}

		#region requests

		public void AssociateWithFacebook (string fb_id)
		{
			Send("player/associate_fb", new JObject { { "fb_id", fb_id } }, null, false);
		}

		public void call_api (string query, string uid, RestfulCallback callback = null, Dictionary<string,string> formData = null,bool netScout = false)
		{
			JObject body = Form(formData);
			if (!string.IsNullOrEmpty(uid))
				body["uid"] = uid;
			Send(query, body, callback, netScout);
		}

		public void shareScreenShot (SocialType socialType, string caption, string url)
		{
			// Nothing is drawn in this build, so there is no screen picture to add.
			shareImage(socialType, caption, url, string.Empty);
		}

		public void shareImage (SocialType socialType, string caption, string url, string imagepath)
		{
			JObject body = new JObject {
				{ "social_type", socialType.ToString() },
				{ "caption", caption },
				{ "url", url },
				{ "image", imagepath }
			};
			Send("share/post", body, null, false);
			SocialConnector.Share(caption, url, imagepath);
		}

		public void getFriendList (FriendType type, RestfulCallback callback = null)
		{
			string list = type == FriendType.InvitedFriend ? "invited" : "all";
			Send("friend/list", new JObject { { "type", list } }, callback, false);
		}

		public void syncFBFriendIds (string fbids)
		{
			Send("friend/sync_fb", new JObject { { "fb_ids", fbids } }, null, false);
		}

		public void getRankList (int page, string cur_name, string cur_avatar, int cur_level, int cur_stars, RestfulCallback callback = null)
		{
			JObject body = new JObject {
				{ "page", page },
				{ "name", cur_name },
				{ "avatar", cur_avatar },
				{ "level", cur_level },
				{ "stars", cur_stars }
			};
			Send("rank/list", body, callback, false);
		}

		public void getSBSBind (string sbs_user_id, RestfulCallback callback = null)
		{
			Send("player/bind_sbs", new JObject { { "sbs_user_id", sbs_user_id } }, callback, false);
		}

		public void getInviteCode (SocialType socialType,RestfulCallback callback)
		{
			Send("invite/code", new JObject { { "social_type", socialType.ToString() } }, callback, false);
		}

		/// <summary>
		/// Gets the invite (text, code and link) and shares it to the chosen network.
		/// </summary>
		public void inviteShare (SocialType socialType)
		{
			getInviteCode(socialType, json => {
				JObject answer = Parse(json);
				if (Status(answer) != STATUS_OK)
				{
					Log.Warning("PITAYA : NO INVITE TO SHARE", json);
					return;
				}
				string link = answer["facebook"] is JObject ? (string)answer["facebook"]["link"] : null;
				SocialConnector.Share((string)answer["content"], link ?? string.Empty, string.Empty);
			});
		}

		public void addFriendByCode (string inviteCode, RestfulCallback callback = null)
		{
			Send("friend/add_by_code", new JObject { { "code", inviteCode } }, callback, false);
		}

		public void getInviteCount (RestfulCallback callback = null)
		{
			Send("invite/count", new JObject(), callback, false);
		}

		public void addFriendById (string friendID, RestfulCallback callback = null)
		{
			Send("friend/add", new JObject { { "fid", friendID } }, callback, false);
		}

		public void searchByCode (string inviteCode, RestfulCallback callback = null)
		{
			Send("friend/search", new JObject { { "code", inviteCode } }, callback, false);
		}

		public void deleteFriend (string fids, RestfulCallback callback = null)
		{
			Send("friend/delete", new JObject { { "fids", fids } }, callback, false);
		}

		public void getLevelScore (int level, int count = 3, RestfulCallback callback = null)
		{
			Send("score/level", new JObject { { "level", level }, { "count", count } }, callback, false);
		}

		public void sendMail (string sendType, string fids, int num = 1, RestfulCallback callback = null)
		{
			JObject body = new JObject {
				{ "type", sendType },
				{ "fids", fids },
				{ "num", num }
			};
			Send("mail/send", body, callback, false);
		}

		public void recieveMail (string mail_id, RestfulCallback callback = null)
		{
			Send("mail/receive", new JObject { { "mids", mail_id } }, callback, false);
		}

		public void getMailList (RestfulCallback callback = null)
		{
			Send("mail/list", new JObject(), callback, false);
		}

		public void getMailCount (RestfulCallback callback = null)
		{
			Send("mail/count", new JObject(), callback, false);
		}

		public void syncPlayerData (string userName, string avatar, int totalstars, int levels, int current_level, int level_stars, int level_score, int recieve_heart, RestfulCallback callback = null,bool netScout = false)
		{
			JObject body = new JObject {
				{ "name", userName },
				{ "avatar", avatar },
				{ "total_stars", totalstars },
				{ "levels", levels },
				{ "current_level", current_level },
				{ "level_stars", level_stars },
				{ "level_score", level_score },
				{ "recieve_heart", recieve_heart }
			};
			Send("player/sync", body, callback, netScout);
		}

		public void syncEcnomicLaw (EcnomicLawData data, string source, RestfulCallback callback = null)
		{
			JObject body = data == null ? new JObject() : JObject.FromObject(data);
			body["source"] = source;
			Send("player/economy", body, callback, false);
		}

		/// <summary>
		/// Gives the picture from the local file when it is there, else fetches remoteFile from
		/// the server ("file/get" answers {"status", "data": base64}) and keeps it under the
		/// persistent data path. doneAction gets null when there is no picture.
		/// </summary>
		public void loadTextureFile (string localfile, string remoteFile, Action<Texture> doneAction)
		{
			if (!string.IsNullOrEmpty(localfile) && File.Exists(localfile))
			{
				Texture local = MakeTexture(File.ReadAllBytes(localfile), localfile);
				Enqueue(() => { if (doneAction != null) doneAction(local); });
				return;
			}
			string cacheFile = string.IsNullOrEmpty(remoteFile) ? null
				: Path.Combine(Application.persistentDataPath, "pitaya_files", Path.GetFileName(remoteFile));
			if (cacheFile != null && File.Exists(cacheFile))
			{
				Texture cached = MakeTexture(File.ReadAllBytes(cacheFile), remoteFile);
				Enqueue(() => { if (doneAction != null) doneAction(cached); });
				return;
			}
			Send("file/get", new JObject { { "name", remoteFile } }, json => {
				JObject answer = Parse(json);
				Texture texture = null;
				string data = answer == null ? null : (string)answer["data"];
				if (Status(answer) == STATUS_OK && data != null)
				{
					byte[] bytes = Convert.FromBase64String(data);
					if (cacheFile != null)
					{
						Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
						File.WriteAllBytes(cacheFile, bytes);
					}
					texture = MakeTexture(bytes, remoteFile);
				}
				if (doneAction != null)
					doneAction(texture);
			}, false);
		}

		public void getFBBind (string fb_id, RestfulCallback callback = null)
		{
			Send("player/fb_bind", new JObject { { "fb_id", fb_id } }, callback, false);
		}

		public void pushLog (Dictionary<string,string> formData = null)
		{
			Send("log/push", Form(formData), null, false);
		}

		public void friendRequest (string friendID, RestfulCallback callback = null)
		{
			Send("friend/request", new JObject { { "fid", friendID } }, callback, false);
		}

		public void friendAccept (string friendID, RestfulCallback callback = null)
		{
			Send("friend/accept", new JObject { { "fid", friendID } }, callback, false);
		}

		public void pingServer (RestfulCallback callback = null,bool netScout = true)
		{
			Send("ping", new JObject(), callback, netScout);
		}

		public void checkIn(RestfulCallback callback = null,bool netScout = true)
		{
			Send("checkin/do", new JObject(), callback, netScout);
		}

		public void getCheckIn(RestfulCallback callback = null,bool netScout = true)
		{
			Send("checkin/list", new JObject(), callback, netScout);
		}

		/// <summary>
		/// Fetches the server's activities (events) into activityArray, which RefreshFromConfig
		/// reads; asked once at start.
		/// </summary>
		public void getActivitySwitch(RestfulCallback callback = null,bool netScout = true)
		{
			Send("activity/list", new JObject(), json => {
				if (Status(Parse(json)) == STATUS_OK)
				{
					JSONNode answer = Alsanor.Foundation.Json.JSON.Deserialize(json);
					activityArray = answer.GetCollection("content");
				}
				if (callback != null)
					callback(json);
			}, netScout);
		}

		#endregion

		#region sending

		private void Send(string route, JObject body, RestfulCallback callback, bool netScout)
		{
			body["uid"] = body["uid"] ?? uid;
			string sbsUserId = Alsanor.Services.SBS.Authentication.GetUserContext().user_id;
			if (sbsUserId != null)
				body["sbs_user_id"] = sbsUserId;
			BuildEnvironmentConfig build = BuildEnvironmentConfig.current;
			if (build != null)
			{
				body["channel"] = build.channel;
				body["version"] = build.appVersion;
			}
			string request = body.ToString(Formatting.None);

			if (netScout && serverCommunicationSignal != null)
				serverCommunicationSignal.Dispatch(false);
			lock (_lock)
			{
				_pending++;
			}
			isOnCommunication = true;

			string answer = null;
			string error = null;
			Func<string, string, string> send = server;
			if (send == null)
			{
				error = "game server not connected";
			}
			else
			{
				try
				{
					answer = send(route, request);
					if (Parse(answer) == null)
						error = "unreadable answer";
				}
				catch (Exception e)
				{
					error = e.Message;
				}
			}
			Log.Info("PITAYA : " + route + " " + request + " -> " + (error ?? answer));

			Enqueue(() => Deliver(route, body, callback, netScout, answer, error));
		}

		private void Deliver(string route, JObject body, RestfulCallback callback, bool netScout, string answer, string error)
		{
			int pending;
			lock (_lock)
			{
				pending = --_pending;
			}

			int status = error == null ? Status(Parse(answer)) : STATUS_NO_NETWORK;
			bool failed = error != null || (netScout && (status == STATUS_KICKED_OFF || status == STATUS_MAINTENANCE));
			if (failed)
			{
				Log.Warning("PITAYA : " + route + " FAILED", error ?? ("status " + status));
				if (netScout)
				{
					if (serverCommunicationErrorSignal != null)
						serverCommunicationErrorSignal.Dispatch(() => Send(route, body, callback, netScout), status.ToString());
					return;
				}
				answer = new JObject { { "status", STATUS_NO_NETWORK }, { "error", error } }.ToString(Formatting.None);
			}
			else if (netScout && serverCommunicationSignal != null)
			{
				serverCommunicationSignal.Dispatch(true);
			}

			if (pending <= 0)
				isOnCommunication = false;
			if (callback != null)
				callback(answer);
		}

		private void Enqueue(Action answer)
		{
			lock (_lock)
			{
				_answers.Add(answer);
			}
		}

		private static JObject Form(Dictionary<string, string> formData)
		{
			JObject body = new JObject();
			if (formData != null)
			{
				foreach (KeyValuePair<string, string> pair in formData)
					body[pair.Key] = pair.Value;
			}
			return body;
		}

		private static JObject Parse(string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				return JObject.Parse(json);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static int Status(JObject answer)
		{
			JToken status = answer == null ? null : answer["status"];
			int value;
			if (status == null || !int.TryParse(status.ToString(), out value))
				return STATUS_NO_NETWORK;
			return value;
		}

		/// <summary>
		/// A texture the size of the picture (read from a PNG's header; other files give 1x1).
		/// Nothing is drawn in this build, so the pixels are not decoded.
		/// </summary>
		private static Texture MakeTexture(byte[] bytes, string name)
		{
			int width = 1;
			int height = 1;
			if (bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
			{
				width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
				height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
			}
			Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
			texture.name = name;
			return texture;
		}

		#endregion
	}
}
