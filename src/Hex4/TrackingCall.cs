using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Hex4
{
    /// <summary>
    /// One tracking event. The Track* commands fill the fields their event needs (TrackBase fills
    /// user, level, round and avatar data), and ITrackingService.Track reads them by id.
    /// </summary>
    public class TrackingCall
    {
        /// <summary>
        /// Summary of a list of per-move numbers, such as possible moves or cascades per move. An
        /// empty or missing list gives zeros.
        /// </summary>
        public class Stats
        {
            public float mean { get; private set; }
            public float median { get; private set; }
            public int min { get; private set; }
            public int max { get; private set; }

            public Stats(IList<int> values)
            {
                if (values == null || values.Count == 0)
                {
                    return;
                }
                List<int> sorted = new List<int>(values);
                sorted.Sort();
                int count = sorted.Count;
                min = sorted[0];
                max = sorted[count - 1];
                mean = (float)sorted.Sum() / count;
                // The middle value, or the average of the two middle values for an even count.
                median = count % 2 == 1 ? sorted[count / 2] : (sorted[count / 2 - 1] + sorted[count / 2]) / 2f;
            }
        }

        public TrackingCall()
        {
            // Filled in place by the GatherAppTrackingDataSignal handlers.
            appTracking = new AppTrackingData();
            appTracking.reason = string.Empty;
            appTracking.maxLevelName = string.Empty;
        }

        /// <summary>
        /// A funnel step: the step number and its name.
        /// </summary>
        public TrackingCall(TrackingCallId id, string funnelName, TrackingFunnelId funnelId) : this()
        {
            this.id = id;
            this.funnelName = funnelName;
            this.funnelId = (int)funnelId;
        }

        public TrackingCallId id { get; set; }
        public AppTrackingData appTracking { get; set; }

        // Funnel
        public int funnelId { get; set; }
        public string funnelName { get; set; }

        // Level
        public int currentLevel { get; set; }
        public string currentLevelName { get; set; }
        public int maxMoves { get; set; }
        public string level_objective { get; set; }
        public int energyCost { get; set; }

        // Round stats
        public int moves { get; set; }
        public int score { get; set; }
        public int stars { get; set; }
        public int extraMovesBought { get; set; }
        public IDictionary<string, int> itemsBought { get; set; }
        public IDictionary<BoostType, int> boostsUsed { get; set; }
        public IDictionary<BoostType, int> purchasedBoostsUsed { get; set; }
        public RoundStats.Result result { get; set; }
        public int objectiveItemsRequired { get; set; }
        public int objectiveItemsCollected { get; set; }
        public int singleMovesCreated { get; set; }
        public int doubleMovesCreated { get; set; }
        public int bulletsCreated { get; set; }
        public int bombsCreated { get; set; }
        public int rainbowsCreated { get; set; }
        public int supersMerged { get; set; }
        public int companionUsed { get; set; }
        public int prechargeFriends { get; set; }
        public int movesCompanionCharged { get; set; }
        public int averageAmountMovesBeforeCompanion { get; set; }
        public int possibleAmountCompanionCharges { get; set; }
        public Stats cascadesStats { get; set; }
        public Stats possibleMovesStats { get; set; }
        public string bonus_name { get; set; }
        public int bonus_rarity { get; set; }

        // Player collection (FillSumikkoData)
        public int[] preStageItemID { get; set; }
        public int allStars { get; set; }
        public int allDiamonds { get; set; }
        public int allCoins { get; set; }
        public int allAvatarItemNum { get; set; }
        public int allMiniNum { get; set; }
        public int[] allMiniID { get; set; }
        public int dailyMissionNum { get; set; }
        public int normalMissionNum { get; set; }
        public int companionSkill { get; set; }
        public int lucky_bonus { get; set; }
        public bool isGoldBonus { get; set; }
        public int avatarID { get; set; }
        public int[] itemIDofAvatar { get; set; }
        public int skill_times { get; set; }
        public int miniID { get; set; }
        public long saveVer { get; set; }

        // Event data of the other Track commands
        public TrackCurrencyTransaction.TransactionData transactionData { get; set; }
        public TrackGacha.TrackGachaData trackGachaData { get; set; }
        public TrackBoosts.TrackBoostData trackBoostData { get; set; }
        public TrackMission.TrackMissionData trackMissionData { get; set; }
        public TrackPayment.TrackPaymentData trackPaymentData { get; set; }
        public TrackForceUpdate.TrackForceUpdateData trackForceUpdateData { get; set; }
        public TrackPuzzle.TrackPuzzleData trackPuzzleData { get; set; }
    }
}
