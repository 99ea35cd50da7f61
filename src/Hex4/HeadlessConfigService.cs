/*
 * Config service that reads a fixed list of JSON files from disk during construction. Each file is
 * stored in the configs dictionary under its name. LoadBundleConfig and FetchConfigs do nothing,
 * so what Init loads is all the configs this service ever has.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    public class HeadlessConfigService : IConfigService, IAsyncService
    {
        /// <summary>
        /// enforceUpdate and enforcingUpdate are never assigned in this class, so they stay false.
        /// </summary>
        public bool enforceUpdate { get; private set; }
        public bool updatePending { get; set; }
        public bool enforcingUpdate { get; private set; }

        public IDictionary<string, JSONNode> configs { get; private set; }

        public ServiceState state { get; set; }

        /// <summary>
        /// PostConstruct makes Init run after injection.
        /// </summary>
        [PostConstruct]
        public void Init()
        {
            state = ServiceState.Idle;
            
            // The dictionary must exist before the LoadConfig calls below, because each one writes
            // into it.
            configs = new Dictionary<string, JSONNode>();

            LoadConfig("settings");
            LoadConfig("general");
            LoadConfig("levels");
            LoadConfig("worlds");
            LoadConfig("ui");
            LoadConfig("editor");
            LoadConfig("pricing");
            LoadConfig("tutorials");
            LoadConfig("boosts");
            LoadConfig("game");
            LoadConfig("level_lock");
            LoadConfig("unlock_config");
            LoadConfig("mission_config");
            LoadConfig("login_activity_config");
            LoadConfig("characterinfo");
            LoadConfig("buff_config");
            LoadConfig("minicharinfo");
            LoadConfig("skillconfig");
            LoadConfig("avatar_item");
            LoadConfig("gachaconfig");
            LoadConfig("themeconfig");
            LoadConfig("levels_custom");
            LoadConfig("lucky_bonus");
            LoadConfig("super_bonus");
            LoadConfig("notice_config");
            LoadConfig("mp_recipe");
            LoadConfig("mp_bg");
            LoadConfig("mp_item");
            LoadConfig("mp_forbid");
            LoadConfig("mp_avatar");
            LoadConfig("reward_config");
            LoadConfig("local_mail");
            LoadConfig("en");
            LoadConfig("jp");
            LoadConfig("zh_hant");
            LoadConfig("animation");
       }

        public void LoadBundleConfig()
        {
        }
        
        public void FetchConfigs()
        {
        }

        /// <summary>
        /// Builds a path relative to the process working directory. For example, "levels" becomes
        /// "../../configs/levels.json" and is stored under "levels", or under key if one is given.
        /// If the file is missing, File.OpenRead throws, and the exception leaves Init.
        /// </summary>
        public void LoadConfig(string name, string key = null)
        {
            var configFileName = "../../configs/" + name + ".json";
            var configJson = "{}";
            using (var fs = File.OpenRead(configFileName))
            {
                using(var sr = new StreamReader(fs))
                {
                    configJson = sr.ReadToEnd();
                }
            }
            key = key ?? name;
            // The indexer overwrites an entry that already exists, so a repeated key keeps only
            // the last file loaded.
            configs[key] = JSON.Deserialize(configJson);
            // Set to true after every load.
            updatePending = true;

            Log.Info("LOADED CONFIG <" + name + "> AS <" + key + ">");
        }
    }
}
