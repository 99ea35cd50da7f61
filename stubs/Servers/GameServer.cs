// Stand-in for the game's own server (the "Pitaya" game server behind Pitaya.Services.PitayaService): players,
// friends, invite codes, mail, level scores, check-ins, activities and logs, answered from what the clients sent and
// kept in a folder. Plug in with `Pitaya.Services.PitayaService.server = Servers.GameServer.Handle;`.
//
// A request is a route and a JSON object with the caller's "uid"; the answer is a JSON object with "status"
// (200 ok; 205 invited by the code of one already a friend; 400 bad request; 404 not found / unknown code; 405
// already friends / already done; 406 the caller's friend list is full; 407 the other's list is full; 408 own
// invite code; 409 the code's invites are used up).
// Any "uid" is a player: a test can act as a second player by calling Handle with another uid.
//   player/sync {name, avatar, total_stars, levels, current_level, level_stars, level_score, recieve_heart}
//   player/economy {EcnomicLawData fields, source}      player/associate_fb {fb_id}
//   player/bind_sbs {sbs_user_id} -> {uid}              player/fb_bind {fb_id} -> {uid of that Facebook id}
//   friend/list {type: all|invited} -> {content: [{uid, fb_id, name, avatar, level, stars}]}
//   friend/add {fid}   friend/add_by_code {code}   friend/search {code} -> {content}   friend/delete {fids}
//   friend/request {fid}   friend/accept {fid}   friend/sync_fb {fb_ids}
//   rank/list {page, name, avatar, level, stars} -> {content: [... rank, is_local]} (the caller and friends)
//   invite/code -> {code, content, facebook: {link, picture}}   invite/count -> {count}
//   score/level {level, count} -> {content: [{uid, fb_id, name, avatar, score, level}]}
//   mail/send {type, fids, num}   mail/receive {mids}   mail/list -> {content}   mail/count -> {count}
//   checkin/do, checkin/list -> {content: ["yyyyMMdd" ...]} (this month's check-ins; the day starts at 03:00)
//   activity/list -> {content: DataFolder/activities.json or []}   file/get {name} -> {data: base64 of DataFolder/files/name}
//   share/post {social_type, caption, url, image}   log/push {...} (appended to DataFolder/logs.txt)   ping -> {time}
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Servers
{
	public static class GameServer
	{
		public const int OK = 200;

		static readonly object s_lock = new object();
		static string s_dataFolder;
		static State s_state;

		// Where the server keeps its players (gameserver.json), logs, activities and files.
		// Default: `gameserver` in the engine's save folder.
		public static string DataFolder
		{
			get { return s_dataFolder ?? Path.Combine(EngineLoop.SaveFolder, "gameserver"); }
			set { lock (s_lock) { s_dataFolder = value; s_state = null; } }
		}

		public static int MaxFriends { get; set; } = 100;
		public static int MaxInvites { get; set; } = 50;

		class Player
		{
			public string uid;
			public string name = "";
			public int avatar;
			public string fb_id = "";
			public string sbs_user_id;
			public int stars;
			public int level;
			public int recieve_heart;
			public string invite_code;
			public string invited_by;
			public List<string> friends = new List<string>();
			public List<string> friend_requests = new List<string>();
			public Dictionary<int, int> level_scores = new Dictionary<int, int>();
			public Dictionary<int, int> level_stars = new Dictionary<int, int>();
			public List<JObject> mails = new List<JObject>();
			public List<string> checkins = new List<string>();
			public JObject economy;
			public List<JObject> economy_log = new List<JObject>();
			public int shares;
		}

		class State
		{
			public int nextPlayer = 1;
			public int nextMail = 1;
			public Dictionary<string, Player> players = new Dictionary<string, Player>();
		}

		public static string Handle(string route, string json)
		{
			lock (s_lock)
			{
				JObject request;
				try
				{
					request = string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json);
				}
				catch (JsonException e)
				{
					return Answer(400, "unreadable request: " + e.Message).ToString(Formatting.None);
				}
				string uid = (string)request["uid"];
				if (string.IsNullOrEmpty(uid))
					return Answer(400, "no uid").ToString(Formatting.None);

				Load();
				Player me = GetOrCreate(uid);
				JObject answer = Route(route, request, me);
				Save();
				return answer.ToString(Formatting.None);
			}
		}

		static JObject Route(string route, JObject r, Player me)
		{
			switch (route)
			{
				case "ping": return Ok(new JObject { { "time", Now() } });
				case "player/sync": return SyncPlayer(r, me);
				case "player/economy": return Economy(r, me);
				case "player/associate_fb": me.fb_id = Str(r, "fb_id"); return Ok();
				case "player/bind_sbs": me.sbs_user_id = Str(r, "sbs_user_id"); return Ok(new JObject { { "uid", me.uid } });
				case "player/fb_bind":
					Player bound = FindByFacebookId(Str(r, "fb_id"));
					return Ok(new JObject { { "uid", bound == null ? "" : bound.uid } });
				case "friend/list": return FriendList(r, me);
				case "friend/add": return AddFriend(me, Find(Str(r, "fid")));
				case "friend/add_by_code": return AddFriendByCode(me, Str(r, "code"));
				case "friend/search": return Search(me, Str(r, "code"));
				case "friend/delete": return DeleteFriends(me, Str(r, "fids"));
				case "friend/request": return FriendRequest(me, Find(Str(r, "fid")));
				case "friend/accept": return FriendAccept(me, Find(Str(r, "fid")));
				case "friend/sync_fb": return SyncFacebookFriends(me, Str(r, "fb_ids"));
				case "rank/list": return RankList(r, me);
				case "invite/code": return InviteCode(me);
				case "invite/count":
					return Ok(new JObject { { "count", s_state.players.Values.Count(p => p.invited_by == me.uid) } });
				case "score/level": return LevelScores(r, me);
				case "mail/send": return SendMail(r, me);
				case "mail/receive": return ReceiveMail(me, Str(r, "mids"));
				case "mail/list": return Ok(new JObject { { "content", new JArray(me.mails.Select(m => (JObject)m.DeepClone())) } });
				case "mail/count": return Ok(new JObject { { "count", me.mails.Count } });
				case "checkin/do": return CheckIn(me, true);
				case "checkin/list": return CheckIn(me, false);
				case "activity/list": return Activities();
				case "file/get": return GetFile(Str(r, "name"));
				case "share/post": me.shares++; return Ok(new JObject { { "shares", me.shares } });
				case "log/push":
					Directory.CreateDirectory(DataFolder);
					File.AppendAllText(Path.Combine(DataFolder, "logs.txt"), r.ToString(Formatting.None) + Environment.NewLine);
					return Ok();
				default: return Answer(404, "unknown route " + route);
			}
		}

		// ----- players -----

		static JObject SyncPlayer(JObject r, Player me)
		{
			me.name = Str(r, "name");
			me.avatar = Int(r, "avatar");
			me.stars = Int(r, "total_stars");
			me.level = Int(r, "levels");
			me.recieve_heart = Int(r, "recieve_heart");
			int level = Int(r, "current_level");
			int score = Int(r, "level_score");
			int stars = Int(r, "level_stars");
			if (level > 0)
			{
				int old;
				if (!me.level_scores.TryGetValue(level, out old) || score > old)
					me.level_scores[level] = score;
				if (!me.level_stars.TryGetValue(level, out old) || stars > old)
					me.level_stars[level] = stars;
			}
			return Ok();
		}

		static JObject Economy(JObject r, Player me)
		{
			JObject entry = (JObject)r.DeepClone();
			foreach (string key in new[] { "uid", "sbs_user_id", "channel", "version" })
				entry.Remove(key);
			entry["time"] = Now();
			me.economy = entry;
			me.economy_log.Add(entry);
			return Ok();
		}

		static JObject FriendList(JObject r, Player me)
		{
			IEnumerable<Player> list = Str(r, "type") == "invited"
				? s_state.players.Values.Where(p => p.invited_by == me.uid)
				: me.friends.Select(Find).Where(p => p != null);
			return Ok(new JObject { { "content", new JArray(list.Select(Entry)) } });
		}

		static JObject RankList(JObject r, Player me)
		{
			if (!string.IsNullOrEmpty(Str(r, "name")))
				me.name = Str(r, "name");
			me.avatar = Int(r, "avatar");
			me.level = Int(r, "level");
			me.stars = Int(r, "stars");
			int page = Math.Max(1, Int(r, "page"));
			const int pageSize = 20;
			List<Player> ranked = me.friends.Select(Find).Where(p => p != null).Concat(new[] { me })
				.OrderByDescending(p => p.stars).ThenByDescending(p => p.level).ThenBy(p => p.uid, StringComparer.Ordinal).ToList();
			JArray content = new JArray();
			for (int i = (page - 1) * pageSize; i < ranked.Count && i < page * pageSize; i++)
			{
				JObject entry = Entry(ranked[i]);
				entry["rank"] = i + 1;
				entry["is_local"] = ranked[i] == me;
				content.Add(entry);
			}
			return Ok(new JObject { { "content", content }, { "page", page }, { "total", ranked.Count } });
		}

		static JObject LevelScores(JObject r, Player me)
		{
			int level = Int(r, "level");
			int count = Math.Max(1, Int(r, "count"));
			JArray content = new JArray();
			foreach (Player p in me.friends.Select(Find).Where(p => p != null).Concat(new[] { me })
				.Where(p => p.level_scores.ContainsKey(level) && p.level_scores[level] > 0)
				.OrderByDescending(p => p.level_scores[level]).Take(count))
			{
				content.Add(new JObject {
					{ "uid", p.uid }, { "fb_id", p.fb_id }, { "name", p.name }, { "avatar", p.avatar },
					{ "score", p.level_scores[level] }, { "level", level }
				});
			}
			return Ok(new JObject { { "content", content } });
		}

		// ----- friends and invites -----

		static JObject AddFriend(Player me, Player other)
		{
			if (other == null || other == me)
				return Answer(404, "no such player");
			if (me.friends.Contains(other.uid))
				return Answer(405, "already friends");
			if (me.friends.Count >= MaxFriends)
				return Answer(406, "friend list full");
			if (other.friends.Count >= MaxFriends)
				return Answer(407, "the other's friend list is full");
			MakeFriends(me, other);
			return Ok();
		}

		static JObject AddFriendByCode(Player me, string code)
		{
			Player owner = s_state.players.Values.FirstOrDefault(p => p.invite_code == code);
			if (owner == null)
				return Answer(404, "unknown invite code");
			if (owner == me)
				return Answer(408, "own invite code");
			if (me.invited_by != null)
				return Answer(405, "already invited");
			if (s_state.players.Values.Count(p => p.invited_by == owner.uid) >= MaxInvites)
				return Answer(409, "the code's invites are used up");
			me.invited_by = owner.uid;
			if (me.friends.Contains(owner.uid))
				return Answer(205, "invited; already friends");
			MakeFriends(me, owner);
			return Ok();
		}

		static JObject Search(Player me, string code)
		{
			Player found = s_state.players.Values.FirstOrDefault(p => p.invite_code == code);
			if (found == null)
				return Answer(404, "unknown id");
			if (me.friends.Contains(found.uid))
				return Answer(405, "already friends");
			JObject entry = Entry(found);
			entry["is_local"] = found == me;
			return Ok(new JObject { { "content", new JArray { entry } } });
		}

		static JObject DeleteFriends(Player me, string fids)
		{
			int removed = 0;
			foreach (string fid in Split(fids))
			{
				Player other = Find(fid);
				if (me.friends.Remove(fid))
					removed++;
				if (other != null)
					other.friends.Remove(me.uid);
			}
			return removed == 0 ? Answer(404, "not friends") : Ok(new JObject { { "removed", removed } });
		}

		static JObject FriendRequest(Player me, Player other)
		{
			if (other == null || other == me)
				return Answer(404, "no such player");
			if (me.friends.Contains(other.uid))
				return Answer(405, "already friends");
			if (!other.friend_requests.Contains(me.uid))
			{
				other.friend_requests.Add(me.uid);
				other.mails.Add(NewMail("friend_request", me, 1));
			}
			return Ok();
		}

		static JObject FriendAccept(Player me, Player other)
		{
			if (other == null || !me.friend_requests.Remove(other.uid))
				return Answer(404, "no request from that player");
			return AddFriend(me, other);
		}

		static JObject SyncFacebookFriends(Player me, string fbIds)
		{
			int added = 0;
			foreach (string fbId in Split(fbIds))
			{
				Player other = FindByFacebookId(fbId);
				if (other != null && other != me && !me.friends.Contains(other.uid))
				{
					MakeFriends(me, other);
					added++;
				}
			}
			return Ok(new JObject { { "added", added } });
		}

		static JObject InviteCode(Player me)
		{
			string link = "hex4://invite?icode=" + me.invite_code;
			return Ok(new JObject {
				{ "type", 0 },
				{ "code", me.invite_code },
				{ "content", "Play Hex4 with me! My ID: " + me.invite_code + " " + link },
				{ "facebook", new JObject { { "link", link }, { "picture", "" } } }
			});
		}

		// A friend added gets a "friend" mail from the one who added them.
		static void MakeFriends(Player me, Player other)
		{
			if (!me.friends.Contains(other.uid))
				me.friends.Add(other.uid);
			if (!other.friends.Contains(me.uid))
				other.friends.Add(me.uid);
			other.mails.Add(NewMail("friend", me, 1));
		}

		// ----- mail -----

		static JObject SendMail(JObject r, Player me)
		{
			string type = Str(r, "type");
			int num = Math.Max(1, Int(r, "num"));
			int sent = 0;
			foreach (string fid in Split(Str(r, "fids")))
			{
				Player other = Find(fid);
				if (other == null || other == me)
					continue;
				other.mails.Add(NewMail(type, me, num));
				sent++;
			}
			return sent == 0 ? Answer(404, "no such player") : Ok(new JObject { { "sent", sent } });
		}

		static JObject ReceiveMail(Player me, string mids)
		{
			HashSet<string> ids = new HashSet<string>(Split(mids));
			int received = me.mails.RemoveAll(m => ids.Contains((string)m["mid"]));
			return received == 0 ? Answer(404, "no such mail") : Ok(new JObject { { "received", received } });
		}

		static JObject NewMail(string type, Player from, int num)
		{
			return new JObject {
				{ "mid", (s_state.nextMail++).ToString(CultureInfo.InvariantCulture) },
				{ "type", type },
				{ "sender", from.uid },
				{ "name", from.name },
				{ "avatar", from.avatar.ToString(CultureInfo.InvariantCulture) },
				{ "num", num },
				{ "gift", "{\"type\":0,\"amount\":0}" },
				{ "time", Now() },
				{ "opened", false }
			};
		}

		// ----- check-in, activities, files -----

		static JObject CheckIn(Player me, bool checkIn)
		{
			DateTime day = DateTime.Now.AddHours(-3);
			string today = day.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
			string month = day.ToString("yyyyMM", CultureInfo.InvariantCulture);
			me.checkins.RemoveAll(d => !d.StartsWith(month, StringComparison.Ordinal));
			if (checkIn && !me.checkins.Contains(today))
				me.checkins.Add(today);
			return Ok(new JObject { { "content", new JArray(me.checkins) } });
		}

		static JObject Activities()
		{
			string file = Path.Combine(DataFolder, "activities.json");
			JArray content = File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
			return Ok(new JObject { { "content", content } });
		}

		static JObject GetFile(string name)
		{
			string file = string.IsNullOrEmpty(name) ? null : Path.Combine(DataFolder, "files", Path.GetFileName(name));
			if (file == null || !File.Exists(file))
				return Answer(404, "no such file");
			return Ok(new JObject { { "data", Convert.ToBase64String(File.ReadAllBytes(file)) } });
		}

		// ----- state -----

		static Player GetOrCreate(string uid)
		{
			Player player;
			if (!s_state.players.TryGetValue(uid, out player))
			{
				int number = s_state.nextPlayer++;
				player = new Player { uid = uid, invite_code = (10000000 + number).ToString(CultureInfo.InvariantCulture) };
				s_state.players[uid] = player;
			}
			return player;
		}

		static Player Find(string uid)
		{
			Player player;
			return uid != null && s_state.players.TryGetValue(uid, out player) ? player : null;
		}

		static Player FindByFacebookId(string fbId)
		{
			return string.IsNullOrEmpty(fbId) ? null : s_state.players.Values.FirstOrDefault(p => p.fb_id == fbId);
		}

		static JObject Entry(Player p)
		{
			return new JObject {
				{ "uid", p.uid }, { "fb_id", p.fb_id }, { "name", p.name }, { "avatar", p.avatar },
				{ "level", p.level }, { "stars", p.stars }
			};
		}

		static string StateFile { get { return Path.Combine(DataFolder, "gameserver.json"); } }

		static void Load()
		{
			if (s_state != null)
				return;
			s_state = File.Exists(StateFile)
				? JsonConvert.DeserializeObject<State>(File.ReadAllText(StateFile))
				: new State();
		}

		static void Save()
		{
			Directory.CreateDirectory(DataFolder);
			string temporary = StateFile + ".tmp";
			File.WriteAllText(temporary, JsonConvert.SerializeObject(s_state, Formatting.Indented));
			File.Move(temporary, StateFile, true);
		}

		// ----- JSON -----

		static JObject Ok(JObject fields = null)
		{
			JObject answer = fields ?? new JObject();
			answer["status"] = OK;
			return answer;
		}

		static JObject Answer(int status, string message)
		{
			return new JObject { { "status", status }, { "msg", message } };
		}

		static string Str(JObject r, string key)
		{
			JToken token = r[key];
			return token == null || token.Type == JTokenType.Null ? "" : token.ToString();
		}

		static int Int(JObject r, string key)
		{
			int value;
			return int.TryParse(Str(r, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		static IEnumerable<string> Split(string list)
		{
			return (list ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0);
		}

		static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
	}
}
