/*
 * Loads a fixed list of named JSON configs and fetches newer versions from the server. Configs
 * come from the SBS config cache, and from the bundled copy when any id is missing. Awake sets the
 * state to Idle and finds the TrackingService. Start picks a key by build environment, initialises
 * the SBS config service and A/B testing, reads the configs, starts a fetch and reads
 * configVersion from "general". A successful fetch rereads the configs and sets the state to
 * NewDataAvailable, and resuming from pause starts another fetch. Each fetch is timed by a started
 * event and a finished event that share one id.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Alsanor.Foundation.Json;
using Alsanor.Services.ConfigService;
using Alsanor.Services.ConfigService.ABTesting;
using System.Collections;
using Alsanor.Services.SBS.Networking;
using Promises;
using Alsanor.ThreadSafe;

namespace Alsanor.Hex4
{
	public class ConfigService : MonoBehaviour, IConfigService
	{
		public ConfigService()
		{
		}

		private SbsConfigService _sbsConfigService;
		private ISbsABTesting _abTesting;

		/// <summary>
		/// Set to true each time ReadConfigs installs a complete set; this class never sets it back
		/// to false.
		/// </summary>
		public bool updatePending { get; set; }
		public bool enforceUpdate { get; private set; }
		public ServiceState state { get; set; }

		public IDictionary<string, JSONNode> configs { get; private set; }
		public string abTestTrackingData { get { return _abTesting != null ? _abTesting.trackingData : null; } }

		public int configVersion{ get; private set; }

		/// <summary>
		/// These ids are also the keys of configs. A config set is installed only when every id
		/// resolves in one source; otherwise the previous configs are kept.
		/// </summary>
		private IList<string> CONFIG_IDS = new List<string>() {
			"general", "settings", "levels", "worlds", "ui", "pricing", "tutorials", "boosts",
			"game", "level_lock", "unlock_config", "mission_config", "puzzle_mission",
			"login_activity_config", "characterinfo", "avatar_item", "skillconfig", "buff_config", "minicharinfo", "gachaconfig", "themeconfig", "animation", "levels_custom", "lucky_bonus", "super_bonus",
			"notice_config", "activity_config", "mp_bg", "mp_avatar", "mp_item", "mp_forbid", "mp_recipe",  "reward_config", "local_mail",
			"en", "jp", "zh_hant"
		};

		TrackingService _trackingService;

		private void Awake()
		{
			state = ServiceState.Idle;
			_trackingService = GetComponent<TrackingService>();
		}

		private void Start()
		{
			configs = new Dictionary<string, JSONNode>();

			var keyString = "";

			// The key passed to Init depends on the build environment, and CI and Unknown share
			// one key.
			switch (BuildEnvironmentService.type)
			{
				case BuildEnvironmentTypeId.CI:
				case BuildEnvironmentTypeId.Unknown:
					keyString = "YOUR_CI_CONFIG_PUBLIC_KEY";
					break;
				case BuildEnvironmentTypeId.Staging:
					keyString = "YOUR_STAGING_CONFIG_PUBLIC_KEY";
					break;
				case BuildEnvironmentTypeId.Production:
					keyString = "YOUR_PRODUCTION_CONFIG_PUBLIC_KEY";
					break;
			}

			_sbsConfigService = Services.SBS.GetConfigService();
			_abTesting = _sbsConfigService.Init(keyString);
			Log.Info("CONFIG : ABTESTING GROUPS = " + _abTesting.abTestGroups);

			// In safe mode the cached configs are cleared before the first read, so ReadConfigs
			// uses the bundled configs for every id if any id then fails to load.
			if (LoadingHandler.safeMode)
				_sbsConfigService.ClearConfigsCache();

			Log.Info("CONFIG : READING CONFIGS FROM FILE");
			ReadConfigs();

			FetchConfigs();

			var node = configs["general"];
			// configVersion is 0 when "general" has no configVersion entry.
			configVersion = node.GetInt("configVersion", 0);
		}

		/// <summary>
		/// Replaces configs with the bundled copy only when every id is present in it, and does
		/// nothing when the SBS service has no config loader. Unlike ReadConfigs, it does not set
		/// updatePending.
		/// </summary>
		public void LoadBundleConfig()
		{
			if (_sbsConfigService._configLoader != null) 
			{
				var foundAllConfigs = true;

				IDictionary<string, JSONNode> newConfigs = new Dictionary<string, JSONNode>();

				var bundledConfigJsonObj = _sbsConfigService._configLoader.GetBundledConfigs ();

				var jsonConfig = bundledConfigJsonObj.config;

				foreach (var id in CONFIG_IDS)
				{
					// A failure for one id is logged and marks the set incomplete, and the loop
					// goes on so that every missing id is logged.
					try {
						newConfigs[id] = jsonConfig[id];
					} catch (Exception e) {
						Log.Error("CONFIG : READ BUNDLE CONFIG ERROR  <" + id + ">\n", e.ToString());
						foundAllConfigs = false;
					}
				}

				if (foundAllConfigs)
				{
					configs = newConfigs;
					var general = configs["general"];
					enforceUpdate = general.GetBoolean("forceUpdate", false);
					configVersion = general.GetInt("configVersion", 0);
				}
			}
		}

		private void OnApplicationPause(bool paused)
		{
			// On resume the state is forced to Idle so the WaitingForServer guard in FetchConfigs
			// cannot block the new fetch, even if an earlier fetch has not called back.
			if (paused == false)
			{
				state = ServiceState.Idle;
				FetchConfigs();
			}
		}

		/// <summary>
		/// Returns true only when a complete set was installed. Each cached config goes through its
		/// string form into a new JSONNode. If any id fails, the bundled configs are read for every
		/// id and overwrite the ones already read. When neither source yields every id, configs,
		/// enforceUpdate and configVersion keep their old values.
		/// </summary>
		private bool ReadConfigs()
		{
			var foundAllConfigs = true;

			IDictionary<string, JSONNode> newConfigs = new Dictionary<string, JSONNode>();
			foreach (var id in CONFIG_IDS)
			{
				try
				{
					JSONNode tmp = JSON.Deserialize (_sbsConfigService.GetConfig(id).ToString());
					newConfigs[id] = tmp;
					Log.Info("CONFIG : READ CONFIG <" + id + ">");
				}
				catch (Exception e)
				{
					Log.Error("CONFIG : CONFIG NOT FOUND <" + id + ">\n", e.ToString());
					foundAllConfigs = false;
				}
			}

			if ((foundAllConfigs == false) && (_sbsConfigService._configLoader != null)) {
				var bundledConfigJsonObj = _sbsConfigService._configLoader.GetBundledConfigs ();
				var jsonConfig = bundledConfigJsonObj.config;

				foundAllConfigs = true;
				foreach (var id in CONFIG_IDS)
				{
					try {
						newConfigs[id] = jsonConfig[id];
					} catch (Exception e) {
						Log.Error("CONFIG : READ BUNDLE CONFIG ERROR  <" + id + ">\n", e.ToString());
						foundAllConfigs = false;
					}
				}
			}

			if (foundAllConfigs)
			{
				configs = newConfigs;
				updatePending = true;
				var general = configs["general"];
				enforceUpdate = general.GetBoolean("forceUpdate", false);

				configVersion = general.GetInt("configVersion", 0);
				Log.Info("CONFIG : SUCESSFULLY READ CONFIG VERSION");
			}
			else
			{
				Log.Error("CONFIG : COULD NOT READ CONFIG");
			}
			return foundAllConfigs;
		}

		public void FetchConfigs()
		{
			// Returns early until Start has created the SBS service, and while a fetch is in
			// flight, so only one fetch runs at a time.
			if (_sbsConfigService == null || state == ServiceState.WaitingForServer) return;
			state = ServiceState.WaitingForServer;
			Log.Info("CONFIG : CHECKING FOR NEW CONFIG ...");

			TrackConfigLoadingStarted();

            // The callbacks run on the main thread. Each outcome first returns the state to Idle,
            // and only Success moves it on to NewDataAvailable after rereading the configs.
            _sbsConfigService.FetchAsync(null).QueueOnMainThread(result =>
			{
				state = ServiceState.Idle;
				var res = result;
				switch (res)
				{
					case SbsConfigLoader.FetchResult.Success:
						TrackConfigLoadingFinished("success");
						ReadConfigs();
						Log.Info("CONFIG : FETCHED NEW CONFIG VERSION = " + configVersion);
						Log.Info("CONFIG : ABTESTING GROUPS = " + _abTesting.abTestGroups);
						state = ServiceState.NewDataAvailable;
						TrackNewConfigAvailable();
						break;
					case SbsConfigLoader.FetchResult.NotModified:
						TrackConfigLoadingFinished("notmodified");
						//use config that we already have
						Log.Info("CONFIG : CONFIG NOT MODIFIED");
						break;
					case SbsConfigLoader.FetchResult.Rejected:
						TrackConfigLoadingFinished("rejected");
						Log.Info("CONFIG : SERVER CONFIG INVALID");
						break;
					case SbsConfigLoader.FetchResult.Failed:
						TrackConfigLoadingFinished("failed");
						Log.Info("CONFIG : FAILED TO FETCH CONFIG [1]");
						break;
				}
			}, 
				error =>
				{
					state = ServiceState.Idle;
					TrackConfigLoadingFinished("error");
					Log.Info("CONFIG : SBS CONFIG SERVICE FETCH ALL EXCEPTION = " + error.Message);
					Log.Info("CONFIG : FAILED TO FETCH CONFIG [2]");
				});
		}

		/// <summary>
		/// Links a finished event to its started event, and is cleared after each finish.
		/// </summary>
		private string _trackTimeCallUniqueId;
		private DateTime _trackTimeCallStartTime;

		private void TrackConfigLoadingStarted()
		{
			// Format "N" gives 32 hex digits without hyphens.
			_trackTimeCallUniqueId = Guid.NewGuid().ToString("N");
			_trackTimeCallStartTime = Alsanor.ThreadSafe.Time.UtcNow();

			if (_trackingService != null)
				_trackingService.TrackEvent("config_loading_started", new Dictionary<string, object>{ {"st1", _trackTimeCallUniqueId} });
		}
		private void TrackConfigLoadingFinished( string status )
		{
			// Elapsed time in whole seconds, truncated: a fetch that takes 2.9 s reports 2.
			var secondsPassed = (int)((Alsanor.ThreadSafe.Time.UtcNow() - _trackTimeCallStartTime).TotalSeconds);
			if (_trackingService != null) 
				_trackingService.TrackEvent("config_loading_finished", new Dictionary<string, object> {
					{ "st1", _trackTimeCallUniqueId },
					{ "st2", status },
					{ "st3", secondsPassed },
				});
			_trackTimeCallUniqueId = null;
		}
		private void TrackNewConfigAvailable()
		{
			if (_trackingService != null) _trackingService.TrackEvent("new_config_available", new Dictionary<string, object> {
				{"st1", configVersion},
			});
		}

	}

}
