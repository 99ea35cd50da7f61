using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Foundation.Tools;
using Alsanor.Services.SBS.Networking;
using UnityEngine;

namespace Alsanor.Services.ConfigService
{
	/// <summary>
	/// Gets the configs from the backend, keeps the last set in a cache file and reads the set
	/// bundled with the app. Server call "config/fetch" {"public_key", "etag"} answers
	/// {"status": "ok", "etag", "configs": {id: config ...}, "ab_groups", "ab_tracking"}, or
	/// {"status": "not_modified"} when the etag is current, "rejected" for a set that failed
	/// the server's checks, "failed" otherwise. The bundle is the Resources folder
	/// BundleResource: one text asset a config, named by its id. Before the first fetch (no
	/// cache) the current set is the bundled one.
	/// </summary>
	public class SbsConfigLoader
	{
		public enum FetchResult
		{
			Success,
			NotModified,
			Rejected,
			Failed
		}

		public const string CacheFileName = "sbs_configs.json";
		public const string BundleResource = "Configuration/sbs_configs";
		private const string EtagKey = "config";

		private readonly object _lock = new object();
		private readonly string _cachePath;
		private readonly string _publicKey;
		private JSONObject _configs = new JSONObject();

		public string abTestGroups { get; private set; }
		public string abTestTrackingData { get; private set; }

		public SbsConfigLoader(string cacheFolder, string publicKey)
		{
			_cachePath = Path.Combine(cacheFolder ?? string.Empty, CacheFileName);
			_publicKey = publicKey;
			LoadCache();
		}

		/// <summary>
		/// The config with this id from the last fetch, the cache or the bundle; null when there is none.
		/// </summary>
		public JSONNode GetConfig(string id)
		{
			lock (_lock)
			{
				return _configs.Get(id);
			}
		}

		public FetchResult Fetch()
		{
			JSONNode body = JSON.Factory.CreateObjectAsNode();
			body.Add("public_key", _publicKey);
			body.Add("etag", SbsClient.GetEtag(EtagKey));
			JSONNode answer = SbsClient.Request("config/fetch", body);

			switch (answer.GetString("status"))
			{
				case "ok":
					JSONObject configs = answer.GetDictionary("configs");
					if (configs == null)
						return FetchResult.Rejected;
					lock (_lock)
					{
						_configs = configs;
						abTestGroups = answer.GetString("ab_groups");
						abTestTrackingData = answer.GetString("ab_tracking");
					}
					SbsClient.SetEtag(EtagKey, answer.GetString("etag"));
					SaveCache(answer);
					return FetchResult.Success;
				case "not_modified":
					return FetchResult.NotModified;
				case "rejected":
					return FetchResult.Rejected;
				default:
					return FetchResult.Failed;
			}
		}

		public SbsBundledConfigs GetBundledConfigs()
		{
			Dictionary<string, JSONNode> configs = new Dictionary<string, JSONNode>();
			foreach (TextAsset asset in Resources.LoadAll<TextAsset>(BundleResource))
				configs[asset.name] = JSON.Deserialize(asset.text);
			return new SbsBundledConfigs(configs);
		}

		public void ClearCache()
		{
			lock (_lock)
			{
				_configs = new JSONObject();
				abTestGroups = null;
				abTestTrackingData = null;
			}
			SbsClient.SetEtag(EtagKey, null);
			if (File.Exists(_cachePath))
				File.Delete(_cachePath);
		}

		private void LoadCache()
		{
			if (!File.Exists(_cachePath))
			{
				_configs = LoadBundle();
				return;
			}
			try
			{
				JSONNode cache = JSON.Deserialize(File.ReadAllText(_cachePath));
				JSONObject configs = cache.GetDictionary("configs");
				if (configs == null)
					return;
				_configs = configs;
				abTestGroups = cache.GetString("ab_groups");
				abTestTrackingData = cache.GetString("ab_tracking");
				SbsClient.SetEtag(EtagKey, cache.GetString("etag"));
			}
			catch (Exception e)
			{
				Dradeto.Alsanor.SDK.Logging.Log.Write(SeverityId.Warning, "CONFIG LOADER : CACHE UNREADABLE " + e.Message);
			}
		}

		private JSONObject LoadBundle()
		{
			JSONObject bundle = new JSONObject();
			foreach (KeyValuePair<string, JSONNode> pair in GetBundledConfigs().config)
				bundle.Set(pair.Key, pair.Value);
			return bundle;
		}

		private void SaveCache(JSONNode answer)
		{
			try
			{
				string folder = Path.GetDirectoryName(_cachePath);
				if (!string.IsNullOrEmpty(folder))
					Directory.CreateDirectory(folder);
				File.WriteAllText(_cachePath, JSON.Serialize(answer));
			}
			catch (IOException e)
			{
				Dradeto.Alsanor.SDK.Logging.Log.Write(SeverityId.Warning, "CONFIG LOADER : CACHE NOT WRITTEN " + e.Message);
			}
		}
	}
}
