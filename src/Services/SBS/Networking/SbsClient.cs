using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Foundation.Tools;
using Newtonsoft.Json;
using Promises;

namespace Alsanor.Services.SBS.Networking
{
	/// <summary>
	/// The one line from the backend clients (Authentication, SbsKeyValueStore, SbsConfigService,
	/// the identity integration) to the maker's backend. A request is a route ("auth/login",
	/// "kv/read" ...) and a JSON object; server answers with a JSON object, or throws to report
	/// an error. server is where the backend's stand-in is connected (it points at this machine);
	/// while it is null every request fails with "not connected", as with no network.
	/// Asynchronous calls ask the server at once and settle their promise in a following frame
	/// through MainThreadDispatcher, so the callers' callbacks run on the main thread.
	/// With useRequestCache the etags are the request cache, kept in CacheFileName in the save
	/// folder so that a new start writes on from the versions the last one knew.
	/// </summary>
	public static class SbsClient
	{
		public const string CacheFileName = "sbs_request_cache.json";

		private static readonly object _lock = new object();
		private static readonly Dictionary<string, string> _etags = new Dictionary<string, string>();
		private static string _cachePath;

		public static Func<string, string, string> server { get; set; }

		public static string gameId { get; private set; }
		public static string sdkVersion { get; private set; }
		public static bool useRequestCache { get; private set; }

		public static void Init(string gameId, bool useRequestCache, string sdkVersion)
		{
			SbsClient.gameId = gameId;
			SbsClient.useRequestCache = useRequestCache;
			SbsClient.sdkVersion = sdkVersion;
			lock (_lock)
			{
				_cachePath = useRequestCache ? Path.Combine(UnityEngine.Application.persistentDataPath, CacheFileName) : null;
				_etags.Clear();
				if (_cachePath != null && File.Exists(_cachePath))
					foreach (KeyValuePair<string, string> pair in JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_cachePath)))
						_etags[pair.Key] = pair.Value;
			}
		}

		/// <summary>
		/// The version tag of the last answer for key (a bucket, the configs), sent back so that
		/// the server can answer "not modified" or detect a conflicting write; null when none.
		/// </summary>
		public static string GetEtag(string key)
		{
			lock (_lock)
			{
				string etag;
				return _etags.TryGetValue(key, out etag) ? etag : null;
			}
		}

		public static void SetEtag(string key, string etag)
		{
			lock (_lock)
			{
				if (etag == null)
					_etags.Remove(key);
				else
					_etags[key] = etag;
				SaveCache();
			}
		}

		/// <summary>
		/// Forgets every version tag, so the next reads fetch full answers.
		/// </summary>
		public static void ClearRequestCache()
		{
			lock (_lock)
			{
				_etags.Clear();
				SaveCache();
			}
		}

		private static void SaveCache()
		{
			if (_cachePath != null)
				File.WriteAllText(_cachePath, JsonConvert.SerializeObject(_etags));
		}

		/// <summary>
		/// Sends body (a JSON object; null sends {}) with the game id added and returns the
		/// answer. Throws SbsException when not connected or when the server fails.
		/// </summary>
		public static JSONNode Request(string route, JSONNode body)
		{
			Func<string, string, string> send = server;
			if (send == null)
				throw new SbsException("SBS backend not connected (" + route + ")");

			JSONObject request = body as JSONObject ?? JSON.Factory.CreateObject();
			if (!request.HasKey("game_id"))
				request.Add("game_id", gameId);

			string answer;
			try
			{
				answer = send(route, JSON.Serialize(request));
			}
			catch (Exception e)
			{
				throw new SbsException("SBS request " + route + " failed: " + e.Message, e);
			}
			Dradeto.Alsanor.SDK.Logging.Log.Write(SeverityId.Debug, "SBS : " + route + " -> " + answer);

			JSONNode node = JSON.Deserialize(answer);
			string error = node == null ? null : node.GetString("error");
			if (error != null)
				throw new SbsException("SBS request " + route + " failed: " + error);
			return node ?? JSON.Factory.CreateObject();
		}

		/// <summary>
		/// Runs Request and read on the calling thread and settles the promise with read's result
		/// or the error in a following frame.
		/// </summary>
		public static Promise<T> RequestAsync<T>(string route, JSONNode body, Func<JSONNode, T> read)
		{
			return RunAsync(() => read(Request(route, body)));
		}

		/// <summary>
		/// Runs work (which makes its requests) on the calling thread and settles the promise
		/// with its result or its error in a following frame.
		/// </summary>
		public static Promise<T> RunAsync<T>(Func<T> work)
		{
			Deferred<T> deferred = new Deferred<T>();
			T result = default(T);
			Exception error = null;
			try
			{
				result = work();
			}
			catch (Exception e)
			{
				error = e;
			}
			MainThreadDispatcher.Dispatch(() => {
				if (error == null)
					deferred.Fulfill(result);
				else
					deferred.Fail(error);
			});
			return deferred.promise;
		}
	}
}
