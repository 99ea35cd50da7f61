/*
 * Holds game tuning values that can be refreshed through IUpdateable. The first part is read-only
 * animation durations and delays, combo lengths and score values. Settable values follow for
 * lives, energy, coins, companions, boosts, requests, precharge, gacha and friend hearts. After
 * them come read-only version, skip, level and white-list values, then settable invite and social
 * values, plus a white-list check.
 */
namespace Alsanor.Hex4
{
	public interface ISettings : IUpdateable
	{
		/// <summary>
		/// Timing values are floats, and the interface does not state their unit, so check an
		/// implementation before scaling them.
		/// </summary>
		float snapInDuration { get; }
		float snapBackDuration { get; }
		float dissolveDuration { get; }
		float loadingDuration { get; }

		float moveDuration { get; }
		float scrollDuration { get; }

		float bulletAnimationDelay { get; }
		float bombAnimationDelay { get; }
		float rainbowAnimationDelay { get; }


		float rainbulletAnimationDelay { get; }
		float rainbombAnimationDelay { get; }
		float rainItemSpawnDuration { get; }

		float magnetoCompanionAnimationDuration { get; }
		float lastHurrahSpawnAnimationDuration { get; }
		float lastHurrahFireworksAnimationDuration { get; }

		float climberMoveAnimationDuration { get; }

		float objectivesBannerVisibleDuration { get; }
		float wonBannerVisibleDuration { get; }

		float swapItemBoostMoveDuration { get; }
		float droppableRemoveDuration { get; }

		float colorSorterBoostMoveDuration { get; }
		float bossItemSpawnDelay { get; }
		float phaseCrossDuration { get; }

		/// <summary>
		/// These combo length thresholds are read-only here, while IRound keeps its own settable
		/// comboMinLength.
		/// </summary>
		int comboMinLength { get; }
		int comboBulletLength { get; }
		int comboBombLength { get; }
		int comboRainbowLength { get; }

		/// <summary>
		/// Score amounts are ints, while scoreUltraModifier and lastHurrahScoreMultiplier below are
		/// floats.
		/// </summary>
		int scoreComboItem { get; }
		int scoreItem { get; }
		int scoreBullet { get; }
		int scoreBomb { get; }
		int scoreRainbow { get; }
		int scoreObstacleLayer { get; }
		int scoreObjectiveLayer { get; }
		int scoreBossHit { get; }
		float scoreUltraModifier { get; }

		float lastHurrahScoreMultiplier { get; }


		/// <summary>
		/// From here through friend_request_heart_interval every value has a setter, so these can
		/// be overwritten at run time, unlike the read-only timing and score values above.
		/// </summary>
		int scrollThreshold { get; set; }

		int lifeUpdateInterval { get; set; }

		int maxLives { get; set; }

		float completionPercentageAlmost { get; set; }

		int companionNotCancelableUntil { get; set; }

		int colorLimiterCompanionMovesActive { get; set; }

		int matchoCompanionMovesActive { get; set; }

		int companionReminderArrowMovesAmount { get; set; }

		/// <summary>
		/// The four url values, like rateUsURL below, are plain settable strings that no other
		/// member here depends on.
		/// </summary>
		string urlAppStore { get; set; }

		string urlPlayStore { get; set; }

		string urlHockeyIOS { get; set; }

		string urlHockeyAndroid { get; set; }

		int movesLeftWarning { get; set; }

		int showRateUsAfterLevel { get; set; }

		string rateUsURL { get; set; }

		int illegalMovesBeforeShowingHint { get; set; }

		int bombExplosions { get; set; }

		bool bombDestroysAllLayers { get; set; }

		int requestBlockDurationLives { get; set; }

		int requestBlockDurationInvite { get; set; }

		int requestBlockDurationSocial { get; set; }

		int boostSpeedupTime { get; set; }

		float levelPrecharge { get; set; }

		PrechargeFeatureStatusId prechargeFeature { get; set; }

		int prechargeFeatureIntroductionLevel { get; set; }

		/// <summary>
		/// Energy has two recharge times, one plain and one named Act, and two caps, a default
		/// maxEnergy and maxEnergyFacebook.
		/// </summary>
		int energyRechargeTimeSeconds { get; set; }

		int energyRechargeTimeSecondsAct { get; set; }

		int maxEnergy { get; set; }

		int maxEnergyFacebook { get; set; }

		int maxCoin { get; set; }

		int replayRequiredEnergy { get; set; }

		bool useEnergySystem { get; set; }

		float acsWeightMatchable { get; set; }

		float acsWeightSwappable { get; set; }

		int initialExtraEnergy { get; set; }

		bool emphasizeFacebookOnIntroScreen { get; set; }

		bool showLoginPopupAtWorldmap { get; set; }

		int facebookRequestEnergyAmout { get; set; }

		int energyAutoRefillAmount { get; set; }

		int snakeMaxSteps { get; set; }

		float snakeStepDelay { get; set; }

		int rowBursterNum { get; set; }

		bool rotateCannonRandomly { get; set; }

		int gacha_pool_index_60 { get; set; }

		int gacha_pool_index_1 { get; set; }

		int gacha_pool_open_60 { get; set; }

		int gacha_pool_ticket { get; set; }

		int avatar_skill_open_level { get; set; }

		int companionSkillFlyHeadFlag { get; set; }

		int friend_send_heart_interval { get; set; }

		int friend_request_heart_interval { get; set; }

		/// <summary>
		/// Version bounds, update URL, skip flags, forced levels, max level, send-heart points and
		/// the white list are read-only.
		/// </summary>
		string minVersion { get; }

		string maxVersion { get; }

		string updateURL { get; }

		bool skipAnim { get; }

		bool skipFlyBanner { get; }

		/// <summary>
		/// forceToNextLevel has no setter, but its contents can still be changed through the
		/// returned List&lt;int&gt;.
		/// </summary>
		System.Collections.Generic.List<int> forceToNextLevel { get; }

		int maxLevel { get; }

		int sendHeartFriendPoint { get; }

		string whiteList { get; }

		/// <summary>
		/// IsInWhiteList takes no argument, so whatever it tests is not passed in by the caller.
		/// </summary>
		bool IsInWhiteList ();

		string inviteUrlJP { get; set; }

		string inviteUrlEN { get; set; }

		/// <summary>
		/// inviteGift and excludePreBuffID are settable lists, so callers can replace a whole list
		/// as well as edit its contents.
		/// </summary>
		System.Collections.Generic.List<int> inviteGift { get; set; }

		System.Collections.Generic.List<int> excludePreBuffID { get; set; }

		string twitterURL { get; set; }

		string facebookURL { get; set; }

		string lineURL { get; set; }

		/// <summary>
		/// starPrice is the only float among the settable values in this last group.
		/// </summary>
		float starPrice { get; set; }
	}
}
