/*
 * Serves as the base for the tracking commands. It holds the injected models and provides fill
 * helpers that copy user, level, round-statistics and character data into a TrackingCall.
 * Subclasses create a call with their own id, run the helpers they need, and hand the call to
 * trackingService. FillUserData dispatches a signal carrying the call's appTracking so listeners
 * can fill it; the other helpers write fields of the passed call directly.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public class TrackBase : Command
    {
        [Inject]
        public IUser user { get; set; }
        [Inject]
        public ILevelList levelList { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }
        [Inject]
        public GatherAppTrackingDataSignal gatherAppTrackingData { get; set; }
        [Inject]
        public IRoundStats roundStats { get; set; }
        [Inject]
        public IPassiveSkillDataPerRound passiveSkillDataPerRound { get; set; }
        [Inject]
        public IMissionConfigList missionConfigs { get; set; }
        [Inject]
        public ICharacterInfoList avatarDic{ get; set; }
		[Inject]
		public ICustomLevelDic customLevels { get; set; }

        protected void FillUserData(TrackingCall trackingCall)
        {
            gatherAppTrackingData.Dispatch(trackingCall.appTracking);
        }

        protected void FillLevelData(TrackingCall trackingCall)
        {
            // Tracking uses 1-based level numbers, so index 4 is reported as level 5.
            trackingCall.currentLevel = levelList.currentLevelIndex + 1;
			// Level data is read only for an index inside the level list. Otherwise the name
			// becomes OutOfRange plus the number, so index -1 gives OutOfRange0, and maxMoves and
			// level_objective stay unset.
			if (levelList.currentLevelIndex < levelList.levels.Count && levelList.currentLevelIndex >= 0) {
				ILevel currentLevel = levelList.level;
				trackingCall.currentLevelName = currentLevel.name;
				trackingCall.maxMoves = currentLevel.maxMoves;
				// The custom level is looked up by the 0-based index, undoing the +1 above.
				ICustomLevel customLevel = customLevels.GetItemByLevel (trackingCall.currentLevel - 1);
				trackingCall.level_objective = customLevel.level_target;
			} else {
				trackingCall.currentLevelName = "OutOfRange" + trackingCall.currentLevel;
			}
            
        }

        /// <summary>
        /// Gathers totals across the user's progress: stars summed over all levels, currency,
        /// coins, and avatar item, mini and mission counts. It also records the avatar, companion
        /// and bonus used this round.
        /// </summary>
        protected void FillSumikkoData(TrackingCall trackingCall)
        {
            trackingCall.preStageItemID = passiveSkillDataPerRound.passiveSkillID.ToArray();
            trackingCall.allStars = GetStarsOfLevelRange();
            trackingCall.allDiamonds = user.currency;
            trackingCall.allCoins = user.coin;
            trackingCall.allAvatarItemNum = user.gachaData.GetAllItemNum();
            trackingCall.allMiniNum = user.miniLevelData.GetAllMini().Count;
            trackingCall.allMiniID = user.miniLevelData.GetAllMini().ToArray();
            trackingCall.dailyMissionNum = user.missionData.GetDoneMissionNum(missionConfigs.DailyMissionConfigs);
            trackingCall.normalMissionNum = user.missionData.GetDoneMissionNum(missionConfigs.MissionConfigs);
            ILevel current = levelList.level;
            trackingCall.companionSkill = (int)current.companionType;
            // lucky_bonus is 0 when no bonus item was chosen for the round.
            trackingCall.lucky_bonus = passiveSkillDataPerRound.bonusItem == null?0: passiveSkillDataPerRound.bonusItem.item_id;
            trackingCall.isGoldBonus = passiveSkillDataPerRound.isGoldBonus;
            trackingCall.avatarID = user.avatarData.currentFightAvatarID;
            trackingCall.itemIDofAvatar = user.avatarData.GetItemIDOfAvatar(trackingCall.avatarID).ToArray();
            trackingCall.skill_times = roundStats.companionUsed;
            // The mini id is found through the character record of the current fight avatar.
            trackingCall.miniID = user.miniLevelData.GetMiniIDByAvatar(avatarDic.GetCharacterByID(trackingCall.avatarID));
            trackingCall.saveVer = user.saveVer;
            
        }
        /// <summary>
        /// Sums the star counts stored per level; for example, [3, 2, 0] gives 5.
        /// </summary>
        int GetStarsOfLevelRange()
        {
            List<int> list = user.levelStars;
            int count = 0;
            for (int i = 0; i < list.Count; i++)
            {
                count += list[i];
            }
            return count;


        }

        protected void FillRoundStats(TrackingCall trackingCall)
        {
            trackingCall.moves = roundStats.moves;
            trackingCall.score = roundStats.score;
            trackingCall.stars = roundStats.stars;
            trackingCall.extraMovesBought = roundStats.extraMovesBought;
            trackingCall.itemsBought = roundStats.itemsBought;
            trackingCall.boostsUsed = roundStats.boostsUsed;
            trackingCall.purchasedBoostsUsed = roundStats.purchasedBoostsUsed;
            trackingCall.result = roundStats.result;

            trackingCall.objectiveItemsRequired = roundStats.objectiveItemsRequired;
            // Collected items are capped at the required count, so 12 collected of 10 required is
            // reported as 10.
            trackingCall.objectiveItemsCollected = Math.Min(roundStats.objectiveItemsCollected, roundStats.objectiveItemsRequired);

            trackingCall.singleMovesCreated = roundStats.singleMovesCreated;
            trackingCall.doubleMovesCreated = roundStats.doubleMovesCreated;
            trackingCall.bulletsCreated = roundStats.bulletsCreated;
            trackingCall.bombsCreated = roundStats.bombsCreated;
            trackingCall.rainbowsCreated = roundStats.rainbowsCreated;
            trackingCall.supersMerged = roundStats.supersMerged;
            trackingCall.companionUsed = roundStats.companionUsed;
            trackingCall.prechargeFriends = roundStats.companionPrechargeHelpersAmount;

            // A charge count of zero or less is reported as 0.
            trackingCall.movesCompanionCharged = (roundStats.movesCompanionCharged <= 0) ? 0 : roundStats.movesCompanionCharged;
            if (roundStats.movesCompanionChargedHistory.Count > 0)
            {
                // Averages the moves recorded per companion charge. It is skipped for an empty
                // history, so there is no division by zero.
                trackingCall.averageAmountMovesBeforeCompanion = roundStats.movesCompanionChargedHistory.Sum() / roundStats.movesCompanionChargedHistory.Count;
            }
            // Divides total charge by required charge. It is skipped when the required charge is 0
            // or less, so there is no division by zero.
            if (roundStats.companionRequiredCharge > 0){
                  trackingCall.possibleAmountCompanionCharges = roundStats.companionTotalCharge / roundStats.companionRequiredCharge;
            }
            

            trackingCall.cascadesStats = new TrackingCall.Stats(roundStats.cascadesHistory);
            trackingCall.possibleMovesStats = new TrackingCall.Stats(roundStats.possibleMovesHistory);

            // Bonus name and rarity default to an empty string and 0 when no bonus item was
            // chosen.
            Custem_Level_Item tmpBonus = passiveSkillDataPerRound.bonusItem;
            trackingCall.bonus_name = tmpBonus != null ? tmpBonus.tracking_name : string.Empty;
            trackingCall.bonus_rarity = tmpBonus != null ? tmpBonus.rare : 0;
        }


    }
}
