// Stand-in for the maker's backend (SBS) behind Alsanor.Services.SBS.Networking.SbsClient: sign-in, the key-value
// store, the configs, the identity (sign-in account) bindings and receipt validation, answered from what the
// clients sent and what it keeps in a folder. Plug in with `SbsClient.server = Servers.GameBackend.Handle;`.
//   auth/login {device_id, user_id} -> {user_id}: the account of user_id when it exists, else the device's
//       account, else a new one ("u1", "u2" ...).
//   kv/read {bucket, user_id} -> {found, data, format_version, etag}
//   kv/write {bucket, user_id, data, format_version, etag} -> {status: "ok", etag}, or {status: "conflict", data,
//       format_version, etag} when the etag sent is not the bucket's current one. Buckets are files under
//       DataFolder/kv/<user_id>/, so a save outlives a restart.
//   config/fetch {etag} -> {status: "ok", etag, configs: {name: the content of ConfigsFolder/name.json}},
//       {status: "not_modified"} when the etag is current, {status: "rejected"} when a file is not JSON,
//       {status: "failed"} when there is no configs folder.
//   identity/associate {user_id, primary, passport: {provider_id, user_id, user_name}} -> {result} when the
//       passport is free (bound to the account: IdentityVerifiedFirstTime) or already the account's
//       (IdentityVerified); else {conflict: {type, current, new, new_state_id}}: the account holds another
//       passport of that provider, or the passport belongs to another account.
//   identity/resolve {user_id, primary, passport, keep} -> {result, user_id}: keep the new passport (switch to its
//       account, or bind it here), keep null (bind it to this account), or keep the current one (IdentityUnverified).
//   payment/validate {store, receipt, signature} -> {result}: Success for a receipt that Servers.AppStore issued
//       for a paid purchase, AlreadyValidated the second time, else Failure.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Servers
{
	public static class GameBackend
	{
		static readonly object s_lock = new object();
		static string s_dataFolder;
		static string s_configsFolder;

		// Where the accounts, identity bindings, buckets and validated receipts are kept.
		// Default: `backend` in the engine's save folder.
		public static string DataFolder
		{
			get { return s_dataFolder ?? Path.Combine(EngineLoop.SaveFolder, "backend"); }
			set { s_dataFolder = value; }
		}

		// The configs that config/fetch serves. Default: the nearest `configs` folder walking up from the
		// current directory (the repository root's configs/).
		public static string ConfigsFolder
		{
			get
			{
				if (s_configsFolder != null)
					return s_configsFolder;
				for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
				{
					string candidate = Path.Combine(d.FullName, "configs");
					if (Directory.Exists(candidate))
						return candidate;
				}
				return Path.Combine(Directory.GetCurrentDirectory(), "configs");
			}
			set { s_configsFolder = value; }
		}

		public static string Handle(string route, string json)
		{
			lock (s_lock)
			{
				JObject r = string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json);
				JObject answer;
				switch (route)
				{
					case "auth/login": answer = Login(r); break;
					case "kv/read": answer = Read(r); break;
					case "kv/write": answer = Write(r); break;
					case "config/fetch": answer = FetchConfigs(r); break;
					case "identity/associate": answer = Associate(r); break;
					case "identity/resolve": answer = Resolve(r); break;
					case "payment/validate": answer = ValidatePayment(r); break;
					default: answer = new JObject { { "error", "unknown route " + route } }; break;
				}
				return answer.ToString(Formatting.None);
			}
		}

		// ----- accounts -----

		static JObject Login(JObject r)
		{
			JObject accounts = ReadFile("accounts.json");
			JObject devices = Obj(accounts, "devices");
			JArray users = Arr(accounts, "users");
			string deviceId = Str(r, "device_id");
			string userId = Str(r, "user_id");

			if (userId == null || !users.Any(u => (string)u == userId))
				userId = deviceId == null ? null : Str(devices, deviceId);
			if (userId == null)
			{
				userId = "u" + (users.Count + 1);
				users.Add(userId);
			}
			if (deviceId != null)
				devices[deviceId] = userId;
			WriteFile("accounts.json", accounts);
			return new JObject { { "user_id", userId } };
		}

		// ----- key-value store -----

		static string BucketFile(string userId, string bucket)
		{
			return Path.Combine(DataFolder, "kv", Safe(userId), Safe(bucket) + ".json");
		}

		static JObject Read(JObject r)
		{
			string file = BucketFile(Str(r, "user_id"), Str(r, "bucket"));
			if (!File.Exists(file))
				return new JObject { { "found", false }, { "etag", null } };
			JObject stored = JObject.Parse(File.ReadAllText(file));
			stored["found"] = true;
			return stored;
		}

		static JObject Write(JObject r)
		{
			if (Str(r, "user_id") == null)
				return new JObject { { "error", "not signed in" } };
			string file = BucketFile(Str(r, "user_id"), Str(r, "bucket"));
			JObject stored = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : null;
			if (stored != null && Str(stored, "etag") != Str(r, "etag"))
			{
				stored["status"] = "conflict";
				return stored;
			}
			int version = stored == null ? 1 : int.Parse(Str(stored, "etag")) + 1;
			JObject bucket = new JObject {
				{ "data", r["data"] },
				{ "format_version", r["format_version"] },
				{ "etag", version.ToString() }
			};
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file + ".tmp", bucket.ToString(Formatting.Indented));
			File.Move(file + ".tmp", file, true);
			return new JObject { { "status", "ok" }, { "etag", version.ToString() } };
		}

		// ----- configs -----

		static JObject FetchConfigs(JObject r)
		{
			string folder = ConfigsFolder;
			if (!Directory.Exists(folder))
				return new JObject { { "status", "failed" } };
			JObject configs = new JObject();
			StringBuilder all = new StringBuilder();
			foreach (string file in Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
			{
				string text = File.ReadAllText(file);
				try
				{
					configs[Path.GetFileNameWithoutExtension(file)] = JToken.Parse(text);
				}
				catch (JsonException)
				{
					return new JObject { { "status", "rejected" }, { "message", Path.GetFileName(file) + " is not JSON" } };
				}
				all.Append(Path.GetFileName(file)).Append('\n').Append(text).Append('\n');
			}
			string etag = Hash(all.ToString());
			if (Str(r, "etag") == etag)
				return new JObject { { "status", "not_modified" } };
			return new JObject { { "status", "ok" }, { "etag", etag }, { "configs", configs }, { "ab_groups", null }, { "ab_tracking", null } };
		}

		// ----- identities -----
		// identities.json: {"owners": {"provider:user": account}, "passports": {account: {provider: passport}}}

		static JObject Associate(JObject r)
		{
			string account = Str(r, "user_id");
			JObject passport = r["passport"] as JObject;
			if (account == null || passport == null)
				return new JObject { { "error", "no account or passport" } };
			JObject identities = ReadFile("identities.json");
			string provider = Str(passport, "provider_id");
			string owner = Str(Obj(identities, "owners"), Key(passport));
			JObject current = Obj(Obj(identities, "passports"), account)[provider] as JObject;

			if (owner == account)
				return new JObject { { "result", "IdentityVerified" } };
			if (owner == null && current == null)
			{
				Bind(identities, account, passport);
				WriteFile("identities.json", identities);
				return new JObject { { "result", "IdentityVerifiedFirstTime" } };
			}

			string type;
			if (owner == null)
				type = "OldIdStateVsNewId";
			else if (current != null)
				type = "OldIdStateVsNewIdState";
			else if (Directory.Exists(Path.Combine(DataFolder, "kv", Safe(account))))
				type = "OldStateVsNewIdState";
			else
				type = "NoStateVsNewIdState";
			return new JObject {
				{ "conflict", new JObject { { "type", type }, { "current", current }, { "new", passport }, { "new_state_id", owner } } }
			};
		}

		static JObject Resolve(JObject r)
		{
			string account = Str(r, "user_id");
			JObject passport = r["passport"] as JObject;
			JObject keep = r["keep"] as JObject;
			if (account == null || passport == null)
				return new JObject { { "error", "no account or passport" } };
			JObject identities = ReadFile("identities.json");
			string owner = Str(Obj(identities, "owners"), Key(passport));

			string result;
			if (keep != null && Key(keep) == Key(passport))
			{
				if (owner != null && owner != account)
				{
					account = owner;
					result = "IdentityChanged";
				}
				else
				{
					Bind(identities, account, passport);
					result = "IdentityChangedToNew";
				}
			}
			else if (keep == null)
			{
				Bind(identities, account, passport);
				result = "IdentityChangedFromNone";
			}
			else
			{
				result = "IdentityUnverified";
			}
			WriteFile("identities.json", identities);
			return new JObject { { "result", result }, { "user_id", account } };
		}

		// The passport becomes the account's one of its provider; its old owner and the account's old passport of
		// that provider are unbound.
		static void Bind(JObject identities, string account, JObject passport)
		{
			JObject owners = Obj(identities, "owners");
			JObject passports = Obj(identities, "passports");
			string provider = Str(passport, "provider_id");
			string oldOwner = Str(owners, Key(passport));
			if (oldOwner != null)
				Obj(passports, oldOwner).Remove(provider);
			JObject old = Obj(passports, account)[provider] as JObject;
			if (old != null)
				owners.Remove(Key(old));
			owners[Key(passport)] = account;
			Obj(passports, account)[provider] = passport.DeepClone();
		}

		static string Key(JObject passport)
		{
			return Str(passport, "provider_id") + ":" + Str(passport, "user_id");
		}

		// ----- payments -----

		static JObject ValidatePayment(JObject r)
		{
			string receipt = Str(r, "receipt");
			JObject payments = ReadFile("payments.json");
			JArray validated = Arr(payments, "validated");
			string result;
			if (receipt == null || !AppStore.VerifyReceipt(receipt, Str(r, "signature")))
				result = "Failure";
			else if (validated.Any(v => (string)v == receipt))
				result = "AlreadyValidated";
			else
			{
				validated.Add(receipt);
				WriteFile("payments.json", payments);
				result = "Success";
			}
			return new JObject { { "result", result } };
		}

		// ----- files and JSON -----

		static JObject ReadFile(string name)
		{
			string file = Path.Combine(DataFolder, name);
			return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
		}

		static void WriteFile(string name, JObject content)
		{
			Directory.CreateDirectory(DataFolder);
			string file = Path.Combine(DataFolder, name);
			File.WriteAllText(file + ".tmp", content.ToString(Formatting.Indented));
			File.Move(file + ".tmp", file, true);
		}

		static JObject Obj(JObject parent, string key)
		{
			return Child<JObject>(parent, key);
		}

		static JArray Arr(JObject parent, string key)
		{
			return Child<JArray>(parent, key);
		}

		// The object or array under key; a new empty one is put there when the key holds none.
		static T Child<T>(JObject parent, string key) where T : JContainer, new()
		{
			T child = parent[key] as T;
			if (child == null)
			{
				child = new T();
				parent[key] = child;
			}
			return child;
		}

		static string Str(JObject o, string key)
		{
			JToken token = o == null ? null : o[key];
			return token == null || token.Type == JTokenType.Null ? null : token.ToString();
		}

		// A user id or bucket name as a file name.
		static string Safe(string name)
		{
			name = name ?? "_";
			foreach (char c in Path.GetInvalidFileNameChars())
				name = name.Replace(c, '_');
			return name;
		}

		static string Hash(string text)
		{
			using (SHA256 sha = SHA256.Create())
				return Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Substring(0, 16).ToLowerInvariant();
		}
	}
}
