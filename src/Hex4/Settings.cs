/*
 * Holds the game's tunable values: animation timings, combo lengths, score values, energy and life
 * limits, social and store links, and version gates. The constructor gives every property a
 * default, and Update then reads the "settings" JSON node and passes each property's current value
 * as the fallback, so a node that omits a key leaves that value as it was. Repeated Update calls
 * therefore layer on top of one another, not on top of the defaults. Properties with a private
 * setter change only through Update, while the public ones can also be set by other code between
 * loads. ReadEnum handles the one enum value, and IsInWhiteList checks the build's app version
 * against whiteList.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Game settings from the "settings" config. Each key is the property's name; a key the
	/// config leaves out keeps the value below (the value it had before the first Update).
	/// </summary>
	public class Settings : ISettings
	{
		/// <summary>
		/// Head pictures: normal heads take ids 1 to NormalHeadNum, gift heads 101 to
		/// 100 + GiftHeadNum.
		/// </summary>
		public const int NormalHeadNum = 8;
		public const int GiftHeadNum = 5;

		/// <summary>
		/// Every property gets its starting value here, so a config that sets none of the keys
		/// still gives the game a full set of numbers. These are the fallbacks that the first
		/// Update call passes to GetFloat, GetInt, GetString, GetBoolean and GetIntList.
		/// </summary>
		public Settings()
		{
			// RevertSwapping passes snapBackDuration to MoveItemToSignal for both items of an
			// unproductive swap, so both return to their cells together over this one duration.
			snapInDuration = 0.2f;
			snapBackDuration = 0.2f;
			dissolveDuration = 0.3f;
			loadingDuration = 1.0f;
			moveDuration = 0.12f;
			scrollDuration = 0.5f;
			bulletAnimationDelay = 0.1f;
			bombAnimationDelay = 0.2f;
			rainbowAnimationDelay = 0.3f;
			rainbulletAnimationDelay = 0.1f;
			rainbombAnimationDelay = 0.2f;
			rainItemSpawnDuration = 0.5f;
			magnetoCompanionAnimationDuration = 1.0f;
			lastHurrahSpawnAnimationDuration = 0.5f;
			lastHurrahFireworksAnimationDuration = 1.0f;
			climberMoveAnimationDuration = 0.4f;
			objectivesBannerVisibleDuration = 2.0f;
			wonBannerVisibleDuration = 2.0f;
			swapItemBoostMoveDuration = 0.3f;
			droppableRemoveDuration = 0.5f;
			colorSorterBoostMoveDuration = 0.3f;
			bossItemSpawnDelay = 0.3f;
			phaseCrossDuration = 0.5f;

			// The four lengths rise from 3 to 6 by default. Update does not check their order or
			// range, so a config can set them to any integers.
			comboMinLength = 3;
			comboBulletLength = 4;
			comboBombLength = 5;
			comboRainbowLength = 6;

			// ScoreCombo adds scoreComboItem times the number of items times (cascades + 1). For a
			// 4-item combo in the first cascade, that is 10 × 4 × 2 = 80 on top of the items' own
			// score.
			scoreComboItem = 10;
			scoreItem = 20;
			scoreBullet = 100;
			scoreBomb = 200;
			scoreRainbow = 300;
			// ScoreItemHits picks scoreObjectiveLayer when the level collects the item's type, or
			// scoreObstacleLayer otherwise, multiplies it by a positive Score_Scale, and truncates
			// the result to an int. With a scale of 1.25, the obstacle value 50 gives 62.5, which
			// is stored as 62.
			scoreObstacleLayer = 50;
			scoreObjectiveLayer = 100;
			scoreBossHit = 500;
			scoreUltraModifier = 1.5f;
			lastHurrahScoreMultiplier = 2.0f;

			scrollThreshold = 20;
			lifeUpdateInterval = 1800;
			maxLives = 5;
			completionPercentageAlmost = 0.8f;
			companionNotCancelableUntil = 0;
			colorLimiterCompanionMovesActive = 3;
			matchoCompanionMovesActive = 3;
			companionReminderArrowMovesAmount = 3;
			// The link strings start empty rather than null. Code that reads them before the
			// config sets them gets an empty string.
			urlAppStore = string.Empty;
			urlPlayStore = string.Empty;
			urlHockeyIOS = string.Empty;
			urlHockeyAndroid = string.Empty;
			movesLeftWarning = 5;
			showRateUsAfterLevel = 10;
			rateUsURL = string.Empty;
			illegalMovesBeforeShowingHint = 3;
			bombExplosions = 1;
			bombDestroysAllLayers = false;
			requestBlockDurationLives = 86400;
			requestBlockDurationInvite = 86400;
			requestBlockDurationSocial = 86400;
			boostSpeedupTime = 3600;
			levelPrecharge = 0.2f;
			// This is the only enum setting. Update reads it through ReadEnum, so the config may
			// give either a member name or a number.
			prechargeFeature = PrechargeFeatureStatusId.Disabled;
			prechargeFeatureIntroductionLevel = 10;
			energyRechargeTimeSeconds = 300;
			energyRechargeTimeSecondsAct = 150;
			maxEnergy = 100;
			maxEnergyFacebook = 120;
			maxCoin = 999999;
			replayRequiredEnergy = 5;
			useEnergySystem = true;
			acsWeightMatchable = 1.0f;
			acsWeightSwappable = 1.0f;
			initialExtraEnergy = 0;
			emphasizeFacebookOnIntroScreen = false;
			showLoginPopupAtWorldmap = false;
			facebookRequestEnergyAmout = 5;
			energyAutoRefillAmount = 1;
			snakeMaxSteps = 10;
			snakeStepDelay = 0.1f;
			rowBursterNum = 3;
			// When this is false, RotateCannons turns each cannon one step, (direction + 1) %
			// FIELD_SIDES, so direction 5 becomes 0 with six sides. When it is true, it picks at
			// random among the other five directions of 0 to 5.
			rotateCannonRandomly = false;
			gacha_pool_index_60 = 2;
			gacha_pool_index_1 = 1;
			gacha_pool_open_60 = 60;
			gacha_pool_ticket = 3;
			avatar_skill_open_level = 1;
			companionSkillFlyHeadFlag = 1;
			friend_send_heart_interval = 24;
			friend_request_heart_interval = 24;

			// minVersion is the one string that starts as null. Because Update passes the current
			// value as the fallback, it stays null until a config supplies the key.
			minVersion = null;
			maxVersion = "99.0.0";
			updateURL = string.Empty;
			skipAnim = false;
			skipFlyBanner = false;
			// The list settings start as empty lists, so code that iterates them before any config
			// load finds no entries instead of null.
			forceToNextLevel = new List<int>();
			maxLevel = 100;
			sendHeartFriendPoint = 10;
			whiteList = string.Empty;
			inviteUrlJP = string.Empty;
			inviteUrlEN = string.Empty;
			inviteGift = new List<int>();
			excludePreBuffID = new List<int>();
			twitterURL = string.Empty;
			facebookURL = string.Empty;
			lineURL = string.Empty;
			starPrice = 1.0f;
		}

		/// <summary>
		/// These properties have private setters, so after construction they change only through
		/// Update in this class.
		/// </summary>
		public float snapInDuration { get; private set; }
		public float snapBackDuration { get; private set; }
		public float dissolveDuration { get; private set; }
		public float loadingDuration { get; private set; }
		public float moveDuration { get; private set; }
		public float scrollDuration { get; private set; }
		public float bulletAnimationDelay { get; private set; }
		public float bombAnimationDelay { get; private set; }
		public float rainbowAnimationDelay { get; private set; }
		public float rainbulletAnimationDelay { get; private set; }
		public float rainbombAnimationDelay { get; private set; }
		public float rainItemSpawnDuration { get; private set; }
		public float magnetoCompanionAnimationDuration { get; private set; }
		public float lastHurrahSpawnAnimationDuration { get; private set; }
		public float lastHurrahFireworksAnimationDuration { get; private set; }
		public float climberMoveAnimationDuration { get; private set; }
		public float objectivesBannerVisibleDuration { get; private set; }
		public float wonBannerVisibleDuration { get; private set; }
		public float swapItemBoostMoveDuration { get; private set; }
		public float droppableRemoveDuration { get; private set; }
		public float colorSorterBoostMoveDuration { get; private set; }
		public float bossItemSpawnDelay { get; private set; }
		public float phaseCrossDuration { get; private set; }

		public int comboMinLength { get; private set; }
		public int comboBulletLength { get; private set; }
		public int comboBombLength { get; private set; }
		public int comboRainbowLength { get; private set; }

		public int scoreComboItem { get; private set; }
		public int scoreItem { get; private set; }
		public int scoreBullet { get; private set; }
		public int scoreBomb { get; private set; }
		public int scoreRainbow { get; private set; }
		public int scoreObstacleLayer { get; private set; }
		public int scoreObjectiveLayer { get; private set; }
		public int scoreBossHit { get; private set; }
		public float scoreUltraModifier { get; private set; }
		public float lastHurrahScoreMultiplier { get; private set; }

		/// <summary>
		/// These properties have public setters. A value that other code assigns here becomes the
		/// fallback of the next Update whenever that config omits the key.
		/// </summary>
		public int scrollThreshold { get; set; }
		public int lifeUpdateInterval { get; set; }
		public int maxLives { get; set; }
		public float completionPercentageAlmost { get; set; }
		public int companionNotCancelableUntil { get; set; }
		public int colorLimiterCompanionMovesActive { get; set; }
		public int matchoCompanionMovesActive { get; set; }
		public int companionReminderArrowMovesAmount { get; set; }
		public string urlAppStore { get; set; }
		public string urlPlayStore { get; set; }
		public string urlHockeyIOS { get; set; }
		public string urlHockeyAndroid { get; set; }
		public int movesLeftWarning { get; set; }
		public int showRateUsAfterLevel { get; set; }
		public string rateUsURL { get; set; }
		public int illegalMovesBeforeShowingHint { get; set; }
		public int bombExplosions { get; set; }
		public bool bombDestroysAllLayers { get; set; }
		public int requestBlockDurationLives { get; set; }
		public int requestBlockDurationInvite { get; set; }
		public int requestBlockDurationSocial { get; set; }
		public int boostSpeedupTime { get; set; }
		public float levelPrecharge { get; set; }
		public PrechargeFeatureStatusId prechargeFeature { get; set; }
		public int prechargeFeatureIntroductionLevel { get; set; }
		public int energyRechargeTimeSeconds { get; set; }
		public int energyRechargeTimeSecondsAct { get; set; }
		public int maxEnergy { get; set; }
		public int maxEnergyFacebook { get; set; }
		public int maxCoin { get; set; }
		public int replayRequiredEnergy { get; set; }
		public bool useEnergySystem { get; set; }
		public float acsWeightMatchable { get; set; }
		public float acsWeightSwappable { get; set; }
		public int initialExtraEnergy { get; set; }
		public bool emphasizeFacebookOnIntroScreen { get; set; }
		public bool showLoginPopupAtWorldmap { get; set; }
		public int facebookRequestEnergyAmout { get; set; }
		public int energyAutoRefillAmount { get; set; }
		public int snakeMaxSteps { get; set; }
		public float snakeStepDelay { get; set; }
		public int rowBursterNum { get; set; }
		public bool rotateCannonRandomly { get; set; }
		public int gacha_pool_index_60 { get; set; }
		public int gacha_pool_index_1 { get; set; }
		public int gacha_pool_open_60 { get; set; }
		public int gacha_pool_ticket { get; set; }
		public int avatar_skill_open_level { get; set; }
		public int companionSkillFlyHeadFlag { get; set; }
		public int friend_send_heart_interval { get; set; }
		public int friend_request_heart_interval { get; set; }

		/// <summary>
		/// minVersion, maxVersion and updateURL are only stored here. This class never compares
		/// minVersion or maxVersion with anything.
		/// </summary>
		public string minVersion { get; private set; }
		public string maxVersion { get; private set; }
		public string updateURL { get; private set; }
		public bool skipAnim { get; private set; }
		public bool skipFlyBanner { get; private set; }
		public List<int> forceToNextLevel { get; private set; }
		public int maxLevel { get; private set; }
		public int sendHeartFriendPoint { get; private set; }
		public string whiteList { get; private set; }

		public string inviteUrlJP { get; set; }
		public string inviteUrlEN { get; set; }
		public List<int> inviteGift { get; set; }
		public List<int> excludePreBuffID { get; set; }
		public string twitterURL { get; set; }
		public string facebookURL { get; set; }
		public string lineURL { get; set; }
		public float starPrice { get; set; }

		/// <summary>
		/// whiteList holds app versions separated by ',' or '|'; this build is in it when its
		/// version is one of them. An empty list holds nobody.
		/// </summary>
		public bool IsInWhiteList()
		{
			// Both an empty whiteList and a missing build configuration make the answer false, so
			// no version is treated as listed in either case.
			if (string.IsNullOrEmpty(whiteList) || BuildEnvironmentConfig.current == null)
			{
				return false;
			}
			// The build's version string is compared exactly and is not trimmed, so only the list
			// entries are cleaned before comparison.
			string version = BuildEnvironmentConfig.current.appVersion;
			// RemoveEmptyEntries drops the blanks that doubled or trailing separators leave. For
			// the text "A, B||", the split gives "A" and " B", and Trim turns the second into "B".
			// Letter case matters because the comparison is exact.
			foreach (string entry in whiteList.Split(new char[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (entry.Trim() == version)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Each key is read once and independently, so the order of the lines has no effect. A node
		/// holding only a few keys changes only those properties.
		/// </summary>
		public void Update(JSONNode data)
		{
			// GetFloat returns the current value when the key is missing, which is why each line
			// passes the property itself as the default.
			snapInDuration = data.GetFloat("snapInDuration", snapInDuration);
			snapBackDuration = data.GetFloat("snapBackDuration", snapBackDuration);
			dissolveDuration = data.GetFloat("dissolveDuration", dissolveDuration);
			loadingDuration = data.GetFloat("loadingDuration", loadingDuration);
			moveDuration = data.GetFloat("moveDuration", moveDuration);
			scrollDuration = data.GetFloat("scrollDuration", scrollDuration);
			bulletAnimationDelay = data.GetFloat("bulletAnimationDelay", bulletAnimationDelay);
			bombAnimationDelay = data.GetFloat("bombAnimationDelay", bombAnimationDelay);
			rainbowAnimationDelay = data.GetFloat("rainbowAnimationDelay", rainbowAnimationDelay);
			rainbulletAnimationDelay = data.GetFloat("rainbulletAnimationDelay", rainbulletAnimationDelay);
			rainbombAnimationDelay = data.GetFloat("rainbombAnimationDelay", rainbombAnimationDelay);
			rainItemSpawnDuration = data.GetFloat("rainItemSpawnDuration", rainItemSpawnDuration);
			magnetoCompanionAnimationDuration = data.GetFloat("magnetoCompanionAnimationDuration", magnetoCompanionAnimationDuration);
			lastHurrahSpawnAnimationDuration = data.GetFloat("lastHurrahSpawnAnimationDuration", lastHurrahSpawnAnimationDuration);
			lastHurrahFireworksAnimationDuration = data.GetFloat("lastHurrahFireworksAnimationDuration", lastHurrahFireworksAnimationDuration);
			climberMoveAnimationDuration = data.GetFloat("climberMoveAnimationDuration", climberMoveAnimationDuration);
			objectivesBannerVisibleDuration = data.GetFloat("objectivesBannerVisibleDuration", objectivesBannerVisibleDuration);
			wonBannerVisibleDuration = data.GetFloat("wonBannerVisibleDuration", wonBannerVisibleDuration);
			swapItemBoostMoveDuration = data.GetFloat("swapItemBoostMoveDuration", swapItemBoostMoveDuration);
			droppableRemoveDuration = data.GetFloat("droppableRemoveDuration", droppableRemoveDuration);
			colorSorterBoostMoveDuration = data.GetFloat("colorSorterBoostMoveDuration", colorSorterBoostMoveDuration);
			bossItemSpawnDelay = data.GetFloat("bossItemSpawnDelay", bossItemSpawnDelay);
			phaseCrossDuration = data.GetFloat("phaseCrossDuration", phaseCrossDuration);

			// Combo lengths and the score values that follow are read with GetInt, except
			// scoreUltraModifier and lastHurrahScoreMultiplier. Those two are multipliers and are
			// read as floats.
			comboMinLength = data.GetInt("comboMinLength", comboMinLength);
			comboBulletLength = data.GetInt("comboBulletLength", comboBulletLength);
			comboBombLength = data.GetInt("comboBombLength", comboBombLength);
			comboRainbowLength = data.GetInt("comboRainbowLength", comboRainbowLength);

			scoreComboItem = data.GetInt("scoreComboItem", scoreComboItem);
			scoreItem = data.GetInt("scoreItem", scoreItem);
			scoreBullet = data.GetInt("scoreBullet", scoreBullet);
			scoreBomb = data.GetInt("scoreBomb", scoreBomb);
			scoreRainbow = data.GetInt("scoreRainbow", scoreRainbow);
			scoreObstacleLayer = data.GetInt("scoreObstacleLayer", scoreObstacleLayer);
			scoreObjectiveLayer = data.GetInt("scoreObjectiveLayer", scoreObjectiveLayer);
			scoreBossHit = data.GetInt("scoreBossHit", scoreBossHit);
			scoreUltraModifier = data.GetFloat("scoreUltraModifier", scoreUltraModifier);
			lastHurrahScoreMultiplier = data.GetFloat("lastHurrahScoreMultiplier", lastHurrahScoreMultiplier);

			scrollThreshold = data.GetInt("scrollThreshold", scrollThreshold);
			lifeUpdateInterval = data.GetInt("lifeUpdateInterval", lifeUpdateInterval);
			maxLives = data.GetInt("maxLives", maxLives);
			completionPercentageAlmost = data.GetFloat("completionPercentageAlmost", completionPercentageAlmost);
			companionNotCancelableUntil = data.GetInt("companionNotCancelableUntil", companionNotCancelableUntil);
			colorLimiterCompanionMovesActive = data.GetInt("colorLimiterCompanionMovesActive", colorLimiterCompanionMovesActive);
			matchoCompanionMovesActive = data.GetInt("matchoCompanionMovesActive", matchoCompanionMovesActive);
			companionReminderArrowMovesAmount = data.GetInt("companionReminderArrowMovesAmount", companionReminderArrowMovesAmount);
			urlAppStore = data.GetString("urlAppStore", urlAppStore);
			urlPlayStore = data.GetString("urlPlayStore", urlPlayStore);
			urlHockeyIOS = data.GetString("urlHockeyIOS", urlHockeyIOS);
			urlHockeyAndroid = data.GetString("urlHockeyAndroid", urlHockeyAndroid);
			movesLeftWarning = data.GetInt("movesLeftWarning", movesLeftWarning);
			showRateUsAfterLevel = data.GetInt("showRateUsAfterLevel", showRateUsAfterLevel);
			rateUsURL = data.GetString("rateUsURL", rateUsURL);
			illegalMovesBeforeShowingHint = data.GetInt("illegalMovesBeforeShowingHint", illegalMovesBeforeShowingHint);
			bombExplosions = data.GetInt("bombExplosions", bombExplosions);
			// The boolean settings go through GetBoolean with the current value as the default, so
			// an absent key never resets them to false.
			bombDestroysAllLayers = data.GetBoolean("bombDestroysAllLayers", bombDestroysAllLayers);
			requestBlockDurationLives = data.GetInt("requestBlockDurationLives", requestBlockDurationLives);
			requestBlockDurationInvite = data.GetInt("requestBlockDurationInvite", requestBlockDurationInvite);
			requestBlockDurationSocial = data.GetInt("requestBlockDurationSocial", requestBlockDurationSocial);
			boostSpeedupTime = data.GetInt("boostSpeedupTime", boostSpeedupTime);
			levelPrecharge = data.GetFloat("levelPrecharge", levelPrecharge);
			// prechargeFeature is not read with GetInt. ReadEnum accepts the member's name as well
			// as its number, and keeps the current status when the key is missing or does not
			// parse.
			prechargeFeature = ReadEnum("prechargeFeature", data, prechargeFeature);
			prechargeFeatureIntroductionLevel = data.GetInt("prechargeFeatureIntroductionLevel", prechargeFeatureIntroductionLevel);
			energyRechargeTimeSeconds = data.GetInt("energyRechargeTimeSeconds", energyRechargeTimeSeconds);
			energyRechargeTimeSecondsAct = data.GetInt("energyRechargeTimeSecondsAct", energyRechargeTimeSecondsAct);
			maxEnergy = data.GetInt("maxEnergy", maxEnergy);
			maxEnergyFacebook = data.GetInt("maxEnergyFacebook", maxEnergyFacebook);
			maxCoin = data.GetInt("maxCoin", maxCoin);
			replayRequiredEnergy = data.GetInt("replayRequiredEnergy", replayRequiredEnergy);
			useEnergySystem = data.GetBoolean("useEnergySystem", useEnergySystem);
			acsWeightMatchable = data.GetFloat("acsWeightMatchable", acsWeightMatchable);
			acsWeightSwappable = data.GetFloat("acsWeightSwappable", acsWeightSwappable);
			initialExtraEnergy = data.GetInt("initialExtraEnergy", initialExtraEnergy);
			emphasizeFacebookOnIntroScreen = data.GetBoolean("emphasizeFacebookOnIntroScreen", emphasizeFacebookOnIntroScreen);
			showLoginPopupAtWorldmap = data.GetBoolean("showLoginPopupAtWorldmap", showLoginPopupAtWorldmap);
			facebookRequestEnergyAmout = data.GetInt("facebookRequestEnergyAmout", facebookRequestEnergyAmout);
			energyAutoRefillAmount = data.GetInt("energyAutoRefillAmount", energyAutoRefillAmount);
			snakeMaxSteps = data.GetInt("snakeMaxSteps", snakeMaxSteps);
			snakeStepDelay = data.GetFloat("snakeStepDelay", snakeStepDelay);
			rowBursterNum = data.GetInt("rowBursterNum", rowBursterNum);
			rotateCannonRandomly = data.GetBoolean("rotateCannonRandomly", rotateCannonRandomly);
			gacha_pool_index_60 = data.GetInt("gacha_pool_index_60", gacha_pool_index_60);
			gacha_pool_index_1 = data.GetInt("gacha_pool_index_1", gacha_pool_index_1);
			gacha_pool_open_60 = data.GetInt("gacha_pool_open_60", gacha_pool_open_60);
			gacha_pool_ticket = data.GetInt("gacha_pool_ticket", gacha_pool_ticket);
			avatar_skill_open_level = data.GetInt("avatar_skill_open_level", avatar_skill_open_level);
			companionSkillFlyHeadFlag = data.GetInt("companionSkillFlyHeadFlag", companionSkillFlyHeadFlag);
			friend_send_heart_interval = data.GetInt("friend_send_heart_interval", friend_send_heart_interval);
			friend_request_heart_interval = data.GetInt("friend_request_heart_interval", friend_request_heart_interval);

			// When minVersion is still null, GetString receives null as the fallback, so an absent
			// key keeps it null.
			minVersion = data.GetString("minVersion", minVersion);
			maxVersion = data.GetString("maxVersion", maxVersion);
			updateURL = data.GetString("updateURL", updateURL);
			skipAnim = data.GetBoolean("skipAnim", skipAnim);
			skipFlyBanner = data.GetBoolean("skipFlyBanner", skipFlyBanner);
			// The integer lists are read whole. A key that is present replaces the list, and
			// Update never merges it with the previous entries.
			forceToNextLevel = data.GetIntList("forceToNextLevel", forceToNextLevel);
			maxLevel = data.GetInt("maxLevel", maxLevel);
			sendHeartFriendPoint = data.GetInt("sendHeartFriendPoint", sendHeartFriendPoint);
			// whiteList is read here as raw text. IsInWhiteList splits it on each call, so a later
			// Update takes effect at the next check.
			whiteList = data.GetString("whiteList", whiteList);

			inviteUrlJP = data.GetString("inviteUrlJP", inviteUrlJP);
			inviteUrlEN = data.GetString("inviteUrlEN", inviteUrlEN);
			inviteGift = data.GetIntList("inviteGift", inviteGift);
			excludePreBuffID = data.GetIntList("excludePreBuffID", excludePreBuffID);
			twitterURL = data.GetString("twitterURL", twitterURL);
			facebookURL = data.GetString("facebookURL", facebookURL);
			lineURL = data.GetString("lineURL", lineURL);
			// starPrice is the last key read. Like the others, it is kept when the node leaves it
			// out.
			starPrice = data.GetFloat("starPrice", starPrice);
		}

		/// <summary>
		/// The member's name ("PrefilledWithAFriend") or its number; anything else keeps the current
		/// value.
		/// </summary>
		private static T ReadEnum<T>(string key, JSONNode data, T current) where T : struct
		{
			// Passing null as the fallback makes a missing key distinguishable from a present one,
			// so the current value survives.
			string text = data.GetString(key, null);
			T parsed;
			// The ignoreCase argument is true, so "disabled" matches Disabled. Enum.TryParse also
			// accepts a numeric string even when no member has that number, and then returns the
			// number cast to T.
			if (text != null && Enum.TryParse<T>(text, true, out parsed))
			{
				return parsed;
			}
			// A missing key or text that does not parse leaves the setting unchanged rather than
			// falling back to the enum's first member.
			return current;
		}
	}
}
