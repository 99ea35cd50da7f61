/*
 * Applies newly fetched configuration to every config-backed model in the app. Execute does
 * nothing unless the config service flags a pending update. RefreshConfigs then pushes each named
 * config, bundled resource file or service array into its model in a fixed order, and clears the
 * pending flag. If anything throws, the service reloads its bundled configs and the whole refresh
 * runs once more.
 */
using System;
using Alsanor.Foundation.Json;
using strange.extensions.command.impl;
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    public class RefreshFromConfig : Command
    {
        /// <summary>
        /// Resources folder prefix for configs shipped with the app. The name is appended directly,
        /// so "ui" loads "Configuration/ui".
        /// </summary>
        public static readonly string CONFIG_PATH = "Configuration/";

        [Inject]
        public IConfigService configService { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IGeneral general { get; set; }

        [Inject]
        public ILevelList levelList { get; set; }

        [Inject]
        public IWorlds worlds { get; set; }

        [Inject]
        public IPricing pricing { get; set; }

        [Inject]
        public ITutorialList tutorials { get; set; }

        [Inject]
        public IUIFlow uiFlow { get; set; }

        [Inject]
        public IGameConfig gameConfig { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IBoostsConfig boostsConfig { get; set; }

        [Inject]
        public CheckLevelsForSanitySignal checkLevelsForSanity { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public ILevelUnlockList levelUnlocks { get; set; }

        [Inject]
        public IUnlockConfigList unlockConfig { get; set; }

        [Inject]
        public IMissionConfigList missionConfig { get; set; }

        [Inject]
        public ILoginActivityConfigList loginActivityConfig { get; set; }

        [Inject]
        public IPuzzleMissionConfigList puzzleMissionConfigs { get; set; }

        [Inject]
        public ICharacterInfoList characterList { get; set; }

		[Inject]
		public IAvatarItemDic avatarItemDic { get; set; }

        [Inject]
        public IMiniCharDic miniCharDic { get; set; }

        [Inject]
        public ISkillDic skillDic { get; set; }

        [Inject]
        public IBuffDic buffDic { get; set; }

        [Inject]
        public IGachaItemDic gachaItemDic { get; set; }

        [Inject]
        public IThemeLevelList themeLevelList { get; set; }

        [Inject]
        public IAvatarAnimationList animationList { get; set; }

        [Inject]
        public ICustomLevelDic customLeveDic { get; set; }

        [Inject]
        public IDiceBuffDic diceBuffDic { get; set; }

        [Inject]
        public INoticeList noticeList { get; set; }

        [Inject]
        public IMP_bgDic mp_bgDic { get; set; }

        [Inject]
        public IMP_ItemWeightDic mp_itemWeightDic { get; set; }

        [Inject]
        public IMP_AvatarWeightDic mp_avatarWeightDic { get; set; }

        [Inject]
        public IMP_Position_ForbiddenDic mp_posForbiden { get; set; }

        [Inject]
        public IMP_RecipeWeightDic mp_recipeDic { get; set; }

        [Inject]
        public IRewardDic rewardDic { get; set; }

        [Inject]
        public ILocalMailDic localMailDic { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public ILocalizationSource localizationSource { get; set; }

        [Inject]
        public IActivityConfig activityConfig { get; set; }

        [Inject]
        public Pitaya.Services.IPitayaService pitayaService { get; set; }


        public override void Execute()
        {
            if (configService.updatePending)
            {
                try
                {
                    // Any exception here falls back to the bundled configs and repeats the full
                    // sequence. An exception on that second pass is not caught in this method.
                    RefreshConfigs();
                }
                catch (System.Exception)
                {
                    configService.LoadBundleConfig();
                    RefreshConfigs();
                }
            }
            else
            {
                Log.Info("APP : NO NEW CONFIG DATA AVAILABLE");
            }
        }

        void RefreshConfigs()
        {
            // The three language sources are filled first, and the active language is chosen from
            // LocalFontContainer, because the localization service they feed is handed to several
            // dictionaries further down.
            localizationSource.Update("en", configService.configs["en"]);
            localizationSource.Update("jp", configService.configs["jp"]);
            localizationSource.Update("zh_hant", configService.configs["zh_hant"]);
            localizationService.SetDataFromConfig(localizationSource.GetSourceByLang(LocalFontContainer.Instance.language));

            general.Update(configService.configs["general"]);
            settings.Update(configService.configs["settings"]);
            gameConfig.Update(configService.configs["game"]);
            // levelList is updated before the sanity check, the custom level scores and
            // user.EnsureStars, all of which work from it.
            levelList.Update(configService.configs["levels"]);
            checkLevelsForSanity.Dispatch();
            worlds.Update(configService.configs["worlds"]);
            // ui, unlock_config, puzzle_mission and tutorials are read from bundled resources
            // rather than from the config service's dictionary.
            uiFlow.Update(LoadBundleConfig("ui"));
            levelUnlocks.Update(configService.configs["level_lock"]);
            unlockConfig.Update(LoadBundleConfig("unlock_config"));
            missionConfig.Update(configService.configs["mission_config"]);
            puzzleMissionConfigs.Update(LoadBundleConfig("puzzle_mission"));
            loginActivityConfig.Update(configService.configs["login_activity_config"]);
            // Activity settings come from the Pitaya service's activity array, not from a named
            // config.
            activityConfig.Update(pitayaService.activityArray);

            // Each dictionary that shows text is given the localization service before its Update
            // call.
            characterList.localizationService = localizationService;
            characterList.Update(configService.configs["characterinfo"]);

			avatarItemDic.localizationService = localizationService;
			avatarItemDic.Update(configService.configs["avatar_item"]);

            miniCharDic.localizationService = localizationService;
            miniCharDic.Update(configService.configs["minicharinfo"]);

            skillDic.localizationService = localizationService;
            skillDic.Update(configService.configs["skillconfig"]);

            buffDic.localizationService = localizationService;
            buffDic.Update(configService.configs["buff_config"]);

            animationList.Update(configService.configs["animation"]);

            gachaItemDic.Update(configService.configs["gachaconfig"]);

            themeLevelList.Update(configService.configs["themeconfig"]);
            customLeveDic.Update(configService.configs["levels_custom"]);
            // Runs after both levelList and the custom levels are loaded, since it takes the level
            // list as input.
            customLeveDic.UpdateLevelListScore(levelList);

            diceBuffDic.Update(configService.configs["lucky_bonus"]);
            // Two configs feed one dictionary: lucky_bonus through Update, then super_bonus
            // through UpdateBonus.
            diceBuffDic.UpdateBonus(configService.configs["super_bonus"]);

            noticeList.localizationService = localizationService;
            noticeList.Update(configService.configs["notice_config"]);

            mp_bgDic.Update(configService.configs["mp_bg"]);
            mp_itemWeightDic.Update(configService.configs["mp_item"]);
            mp_avatarWeightDic.Update(configService.configs["mp_avatar"]);
            mp_posForbiden.Update(configService.configs["mp_forbid"]);
            mp_recipeDic.Update(configService.configs["mp_recipe"]);

            rewardDic.Update(configService.configs["reward_config"]);
            localMailDic.Update(configService.configs["local_mail"]);

            pricing.Update(configService.configs["pricing"]);
            tutorials.Update(LoadBundleConfig("tutorials"));
            boostsConfig.Update(configService.configs["boosts"]);
            // Cleared only after every model has loaded. If an earlier line throws, the flag stays
            // set.
            configService.updatePending = false;

            // Runs after the new level list is in place, so the user's stars are checked against
            // it.
            user.EnsureStars(levelList);

            // The applied config version is sent under the "st1" key.
            trackingService.TrackEvent("new_config_applied", new Dictionary<string, object> { { "st1", general.configVersion } });
            Log.Info("APP : READ NEW CONFIG DATA FROM SERVICES");
        }

        JSONNode LoadBundleConfig(string path)
        {
            var textAsset = Resources.Load<TextAsset>(CONFIG_PATH + path);
            // Resources.Load returns null when no asset exists at the path. Reading text then
            // throws, and during a refresh that reaches the catch in Execute.
            return JSON.Deserialize(textAsset.text);
        }
    }
}
