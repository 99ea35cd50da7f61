/*
 * Turns game activity into analytics events: each event is a string-keyed dictionary handed to
 * Tracking.Tracking.Track. Lifetime counters such as rounds, streaks, per-level stats, daily play
 * figures and money spent live in a PersistentData file under the app's persistent data path.
 * Track is the main entry point: it fills in common player and service data, picks a builder by
 * call id, and writes the file afterwards. Session start and end come through callbacks that Awake
 * registers on Tracking. They snapshot level and round counts when a session starts and report the
 * differences when it ends. Player snapshots come from gatherAppTrackingData, which fills a fresh
 * AppTrackingData.
 */
using UnityEngine;
using System;
using Alsanor.Tracking;
using Alsanor.Utils;
using System.Collections.Generic;
using Alsanor.Services.SBS;

namespace Alsanor.Hex4
{
	public class TrackingService : MonoBehaviour, ITrackingService
	{
		private const string PERSISTENT_DATA_FILENAME = "trackingPersistentData";
		private string _persistentDataPath;
		private PersistentData<TrackingServiceData> _persistentData;

		/// <summary>
		/// Listeners fill the AppTrackingData passed through it; when it is unassigned, the session
		/// callbacks return early and the common data carries only default snapshot values.
		/// </summary>
		public GatherAppTrackingDataSignal gatherAppTrackingData { private get; set; }

		/// <summary>
		/// Session and round timestamps in UTC; OnSessionStart shifts _roundStart by the time
		/// between _sessionEnd and the new start.
		/// </summary>
		private DateTime _sessionStart;
		private DateTime _sessionEnd;
		private string _levelNameAtSessionStart = string.Empty;
		private int _levelAtSessionStart;
		private int _amountRoundsAtSessionStart;
		DateTime _roundStart;

		private SbsCoreService _sbsCoreService;
		private FacebookService _facebookService;
		private ConfigService _configService;

		/// <summary>
		/// True once AddPayment has added any positive amount to the stored total.
		/// </summary>
		public bool playerIsBuyer
		{
			get
			{
				return _persistentData != null && _persistentData.data.totalAmountSpent > 0f;
			}
		}

		public PersistentData<TrackingServiceData> persistentData
		{
			get
			{
				return _persistentData;
			}
		}

		/// <summary>
		/// Assigned values are discarded.
		/// </summary>
		public string socialId
		{
			set
			{
				//not needed
			}
		}

		/// <summary>
		/// The file path is built here, so the file is loaded before any event reads its counters.
		/// The start_loading funnel step is the first call through Track.
		/// </summary>
		void Awake()
		{
			_persistentDataPath = System.IO.Path.Combine(Application.persistentDataPath, PERSISTENT_DATA_FILENAME);
			_persistentData = new PersistentData<TrackingServiceData>(_persistentDataPath);

			// The service components are looked up on the same GameObject; a missing one stays
			// null, and AddServiceData skips it.
			_sbsCoreService = GetComponent<SbsCoreService>();
			_facebookService = GetComponent<FacebookService>();
			_configService = GetComponent<ConfigService>();

			_sessionStart = DateTime.UtcNow;
			_sessionEnd = DateTime.UtcNow;
			_roundStart = DateTime.UtcNow;

			_persistentData.Load();

			// From here on, Tracking calls back into this service on every session start and end.
			Tracking.Tracking.onSessionEnd = OnSessionEnd;
			Tracking.Tracking.onSessionStart = OnSessionStart;

			this.Track (new TrackingCall (
				TrackingCallId.Funnel,
				TrackingFunnelId.start_loading.ToString(),
				TrackingFunnelId.start_loading
			));
		}

		/// <summary>
		/// Builds the extra fields sent with payments: the player snapshot, streak counters and the
		/// device id. It sends nothing itself.
		/// </summary>
		public Dictionary<string, object> GetPaymentTrackingData()
		{
			var dict = new Dictionary<string, object>();

			var appTracking = new AppTrackingData ();

			appTracking.reason = string.Empty;
			appTracking.maxLevelName = string.Empty;
			// The reason is copied only after listeners have filled the snapshot; without a signal
			// there is no "reason" key.
			if (gatherAppTrackingData != null)
			{
				gatherAppTrackingData.Dispatch(appTracking);
				dict["reason"] = appTracking.reason;
			}
			AddCommonData(dict, appTracking);
			AddStreakData (dict);
			dict["mid"] = Alsanor.DeviceInfo.DeviceId.uniqueIdentifier;
			return dict;
		}

		/// <summary>
		/// Common fields go in first, so a per-event builder that reuses a key such as "lvl" or
		/// "rlvl" overwrites the common value. An id with no case sends no event, but the data is
		/// still written.
		/// </summary>
		public void Track(TrackingCall trackingCall)
		{
			var dict = new Dictionary<string, object>();
			AddCommonData(dict, trackingCall.appTracking);

			switch (trackingCall.id)
			{
				// Round Start
				case TrackingCallId.StartOfRound:
					TrackRoundStart(dict, trackingCall);
					break;

				// Round End
				case TrackingCallId.EndOfRound:
					// Daily counters are updated before the end-of-round event, which reads them
					// through AddBelledexData.
					RoundEnd(trackingCall);
					TrackRoundEnd(dict, trackingCall);
					break;

				case TrackingCallId.Funnel:
					TrackFunnel(dict, trackingCall);
					break;

				case TrackingCallId.HardCurrencyTransaction:
					TrackHardCurrencyTransaction(dict, trackingCall);
					break;

				case TrackingCallId.Gacha:
					TrackGacha(dict, trackingCall);
					break;

				case TrackingCallId.Payment:
					TrackPayment(dict, trackingCall);
					break;

				case TrackingCallId.Boosts:
					TrackBoost(dict, trackingCall);
					break;

				case TrackingCallId.Mission:
					TrackMission(dict, trackingCall);
					break;

                case TrackingCallId.Force_Update:
                    TrackForceUpdate(dict, trackingCall);
                    break;

				case TrackingCallId.Puzzle:
					TrackPuzzle (dict, trackingCall);
					break;
			}	
			// Runs after every call, including ignored funnel steps and failed currency
			// transactions, so counter changes made by the builders are saved at once.
			_persistentData.Write();
		}
        
        public void TrackForceUpdate(Dictionary<string, object> dict, TrackingCall trackingCall)
        {
            dict["minVer"] = (object)trackingCall.trackForceUpdateData.mini_version;
            dict["ver"] = (object)trackingCall.trackForceUpdateData.version;
            dict["chanel"] = (object)trackingCall.trackForceUpdateData.channel_id;

            Tracking.Tracking.Track("forceUp", dict);
        }

        /// <summary>
        /// "days" is the stored count of distinct play days that RoundEnd keeps.
        /// </summary>
        public void TrackMission(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			dict["misid"] = trackingCall.trackMissionData.mission_id;
			dict["days"] = _persistentData.data.onlineDays;
			dict["am"] = trackingCall.trackMissionData.action_made;

			dict["lvl"] = trackingCall.trackMissionData.lvl;
			dict["mitp"] = trackingCall.trackMissionData.mission_type;

			Tracking.Tracking.Track("missions", dict);
		}

		public void TrackBoost(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			dict["am"] = trackingCall.trackBoostData.action_made;
			dict["bn"] = trackingCall.trackBoostData.boost_name;
			dict["price"] = trackingCall.trackBoostData.price;
			dict["ct"] = trackingCall.trackBoostData.currency_type;

			Tracking.Tracking.Track("boosts", dict);
		}

		public void TrackGacha(Dictionary<string, object> dict,TrackingCall trackingCall)
		{
			dict["ptype"] = trackingCall.trackGachaData.gachaType;
			dict["price"] = trackingCall.trackGachaData.price;
			dict["ith"] = trackingCall.trackGachaData.themeName;

			dict["gpr"] = trackingCall.trackGachaData.gatchProgess;
			dict["in"] = trackingCall.trackGachaData.itemName;
			dict["it"] = trackingCall.trackGachaData.itemType;
			dict["wsrc"] = trackingCall.trackGachaData.wSource;
			dict["rs"] = trackingCall.trackGachaData.rareStatus;
			dict["gnum"] = _persistentData.data.gachaOpenNum;

			dict ["ticket"] = trackingCall.trackGachaData.gachaTicketNum;
			Tracking.Tracking.Track("gtch", dict);
		}

		public void TrackPuzzle(Dictionary<string, object> dict,TrackingCall trackingCall)
		{
			dict["picId"] = trackingCall.trackPuzzleData.picId;
			Tracking.Tracking.Track("puzzle",dict);
		}

		public void TrackPayment(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			dict["step"] = trackingCall.trackPaymentData.step;
			dict["st1"] = trackingCall.trackPaymentData.st1;
			dict["order_id"] = trackingCall.trackPaymentData.order_id;
			dict["ec"] = trackingCall.trackPaymentData.ec;
			dict["em"] = trackingCall.trackPaymentData.em;
			dict["reason"] = trackingCall.trackPaymentData.reason;
			Tracking.Tracking.Track("payment_details", dict);
		}

		/// <summary>
		/// The caller's dictionary is changed in place, and any "type" it holds is replaced by
		/// eventType.
		/// </summary>
		public void TrackEvent(string eventType, Dictionary<string, object> dict = null)
		{
			if (dict == null)
			{
				dict = new Dictionary<string, object>();
			}
			dict["type"] = eventType;
			GatherCommonData(dict);
			Tracking.Tracking.Track("event", dict);
		}

		public void TrackFacebookGeneral(string type)
		{
			var dict = GetFacebookBaseTrackingData();
			dict["type"] = type;
			Tracking.Tracking.Track("facebook", dict);
		}

		/// <summary>
		/// An unparsable or missing request id is sent as 0.
		/// </summary>
		public void TrackFacebookRequestsSend(string type, string receiverFbIds, string requestId, int amountInBatch)
		{
			var dict = GetFacebookBaseTrackingData();
			dict["type"] = type;
			dict["request_id"] = SafeParseInt (requestId);
			dict["receivers"] = receiverFbIds;
			dict["num_sent"] = amountInBatch;
			Tracking.Tracking.Track("rqs", dict);
		}

		public void TrackFacebookRequestsResponse(string type, string senderFbId, string requestId)
		{
			var dict = GetFacebookBaseTrackingData();
			dict["type"] = type;
			// Facebook ids are sent as long numbers; a non-numeric id becomes 0.
			dict["sender"] = SafeParseInt(senderFbId);

			long theRequestId = 0;
			try
			{
				// Only the part before the first underscore is parsed, so "123_456" gives 123. A
				// null requestId throws, the empty catch swallows it, and 0 is sent.
				theRequestId = SafeParseInt(requestId.Split('_')[0]);
			}
			catch
			{
			}

			dict["request_id"] = theRequestId;
			Tracking.Tracking.Track("rqr", dict);
		}

		/// <summary>
		/// Saves the file right away instead of waiting for the next Track call.
		/// </summary>
		public void AddPayment (float amountSpent)
		{
			_persistentData.data.totalAmountSpent += amountSpent;
			_persistentData.Write ();
		}

		private Dictionary<string, object> GetFacebookBaseTrackingData()
		{
			var dict = new Dictionary<string, object>();
			GatherCommonData(dict);
			return dict;
		}

		/// <summary>
		/// Fills a fresh snapshot through the signal when one is set; otherwise only its default
		/// values reach AddCommonData.
		/// </summary>
		private void GatherCommonData(Dictionary<string, object> dict)
		{
			var appTracking = new AppTrackingData ();

			appTracking.reason = string.Empty;
			appTracking.maxLevelName = string.Empty;
			if (gatherAppTrackingData != null)
			{
				gatherAppTrackingData.Dispatch(appTracking);
			}
			AddCommonData(dict, appTracking);
		}

		/// <summary>
		/// Any exception is logged and swallowed, so the dictionary may be left partly filled and
		/// the event is still sent by the caller.
		/// </summary>
		private void AddCommonData(Dictionary<string, object> dict,AppTrackingData appTracking)
		{
			try
			{
				if (appTracking != null)
				{
					dict["cvn"] = appTracking.configVersion;
					dict["lvl"] = appTracking.maxLevel;
					dict["lvln"] = appTracking.maxLevelName;
					dict["energy"] = appTracking.lives;
					dict["hac"] = appTracking.currency;
					dict["soc"] = appTracking.softCurrency;
					dict["gtchtick"] = appTracking.gacha_ticket;
				}

				// These lifetime fields come from the stored data, not from the snapshot, so they
				// show the last round seen by TrackRoundStart and TrackRoundEnd.
				if (_persistentData.data != null)
				{
					dict["age"] = _persistentData.data.age;
					dict["rlvl"] = _persistentData.data.lastLevelPlayed;
					dict["rlvln"] = _persistentData.data.lastLevelPlayedName;
					dict["t_rounds"] = _persistentData.data.roundsPlayed;

					dict["tw_rounds"] = _persistentData.data.roundsWon;
					dict["tl_rounds"] = _persistentData.data.roundsLost;
					dict["pay_pit"] = _persistentData.data.totalAmountSpent;

					// The id read here is the one AddServiceData stored on an earlier call,
					// because AddServiceData runs after this line. A new login reaches Tracking
					// only on the next event.
					Tracking.Tracking.facebookUserId = _persistentData.data.fbId;
				}

				AddServiceData(dict);
			}
			catch (Exception)
			{
				Log.Error("TrackingService AddCommonData null Exceptioin", 
						  "appTracking is null? " + (appTracking == null) + 
						  "   _persistantData is null?  " + (_persistentData == null));
			}
		}

		/// <summary>
		/// Each service adds data only when present and in the right state: the SBS user id needs
		/// an authenticated session, and the Facebook id is copied only while logged in.
		/// </summary>
		private void AddServiceData(Dictionary<string, object> dict)
		{
			if(_sbsCoreService != null && _sbsCoreService.state == AuthState.Authenticated)
			{
				dict["sbsuserid"] = Alsanor.Services.SBS.Authentication.GetUserContext().user_id;
			}
			if(_facebookService != null && _facebookService.state == FacebookState.LoggedIn)
			{
				_persistentData.data.fbId = _facebookService.userId;
			}
			if (_configService != null && _configService.abTestTrackingData != null)
			{
				dict["ab"] = _configService.abTestTrackingData;
			}
		}

		private void AddStreakData(Dictionary<string, object> dict)
		{
			dict["tqfstreak"] = _persistentData.data.failStreak;
			dict["tfstreak"] = _persistentData.data.reducedFailStreak;
			dict["twstreak"] = _persistentData.data.winStreak;
		}

		/// <summary>
		/// long.TryParse leaves 0 in result on null, non-numeric or out-of-range input, so this
		/// never throws and falls back to 0.
		/// </summary>
		private long SafeParseInt(string number)
		{
			long result;
			long.TryParse(number, out result);
			return result;
		}

		/// <summary>
		/// Returns false and changes nothing without the snapshot signal; otherwise it fills the
		/// session-start data and records the snapshot that OnSessionEnd subtracts from.
		/// </summary>
		private bool OnSessionStart(Dictionary<string, object> data)
		{
			if (gatherAppTrackingData == null)
			{
				return false;
			}
			Log.Info("TRACKING SERVICE : ON SESSION START");
			_sessionStart = Alsanor.ThreadSafe.Time.UtcNow();

			// Example: a round starts at 100 s, the session ends at 160 s and restarts at 400 s.
			// _roundStart moves to 100 + 240 = 340 s, so a round end at 420 s reports 80 s, which
			// is 60 s before the break and 20 s after it.
			if ((_sessionEnd - _roundStart).TotalMilliseconds > 0)
			{
				//if tracking 're-starts' session without ending it before, the roundStart timestamp needs to be increased by the session break time.
				_roundStart = _roundStart + (ThreadSafe.Time.UtcNow() - _sessionEnd);
			}

			var appTracking = new AppTrackingData ();
			appTracking.reason = string.Empty;
			appTracking.maxLevelName = string.Empty;
			gatherAppTrackingData.Dispatch(appTracking);
			AddCommonData (data, appTracking);

			_levelAtSessionStart = appTracking.maxLevel;
			_levelNameAtSessionStart = appTracking.maxLevelName;
			_amountRoundsAtSessionStart = _persistentData.data.roundsPlayed;

            //Reset Gacha open count. Since sessions may go over midnight, we have to dispatch the gacha call there as well
            DateTime utcNow = DateTime.UtcNow;
            // A new day means some part of today's UTC date is larger than the same part of
            // lastPlayDateTime. Only RoundEnd moves lastPlayDateTime forward, so this reset
            // repeats on every session start until a round ends.
            DateTime lastPlayed = _persistentData.data.lastPlayDateTime;
            if (utcNow.Year > lastPlayed.Year || utcNow.Month > lastPlayed.Month || utcNow.Day > lastPlayed.Day)
            {
                _persistentData.data.gachaOpenNum = 0;
            }

            return true;
		}

		/// <summary>
		/// Adds session totals to Tracking's data: whole seconds since _sessionStart, and rounds
		/// played since the session-start snapshot. Example: 12 rounds stored at start and 15 now
		/// gives rounds = 3.
		/// </summary>
		private void OnSessionEnd(Dictionary<string, object> data)
		{
			if (gatherAppTrackingData == null)
			{
				return;
			}
			Log.Info("TRACKING SERVICE : ON SESSION END");
			DateTime currTime = Alsanor.ThreadSafe.Time.UtcNow();
			TimeSpan timeSpan = currTime.Subtract(_sessionStart);
			int durationInSec = (int)timeSpan.TotalSeconds;
			data["duration"] = durationInSec;
			data["rounds"] = _persistentData.data.roundsPlayed - _amountRoundsAtSessionStart;
			data["startlvl"] = _levelAtSessionStart;
			data["startlvln"] = _levelNameAtSessionStart;
			var appTracking = new AppTrackingData ();
			appTracking.reason = string.Empty;
			appTracking.maxLevelName = string.Empty;
			gatherAppTrackingData.Dispatch(appTracking);
			AddCommonData (data, appTracking);

			AddStreakData(data);

			// Stamped last, so OnSessionStart can work out the length of the break from it.
			_sessionEnd = Alsanor.ThreadSafe.Time.UtcNow();
		}

		/// <summary>
		/// Starts the round clock and a fresh round id that TrackRoundEnd reads back. It then bumps
		/// both the lifetime and the per-level round counts before they are reported.
		/// </summary>
		private void TrackRoundStart(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			_roundStart = Alsanor.ThreadSafe.Time.UtcNow();
			_persistentData.data.roundId = Guid.NewGuid().ToString("N");		
			dict["round_id"] = _persistentData.data.roundId;

			// Amount of rounds
			_persistentData.data.roundsPlayed++;
			dict["t_rounds"] = _persistentData.data.roundsPlayed;

			// qfwin counts every loss and quit before the first win on this level; fwin leaves out
			// quits with no moves. Example: 3 defeats, one a zero-move quit, give qfwin 3 and fwin
			// 2.
			var levelData = GetCurrentLevelData(trackingCall);
			levelData.roundsPlayed++;
			dict["rlvl_rounds"] = levelData.roundsPlayed;
			dict["qfwin"] = levelData.defeatsUntilWin;
			dict["fwin"] = levelData.defeatsUntilWin - levelData.earlyQuitsUntilWin;

			// Current level
			_persistentData.data.lastLevelPlayed = trackingCall.currentLevel;
			_persistentData.data.lastLevelPlayedName = trackingCall.currentLevelName;
			dict["rlvl"] = _persistentData.data.lastLevelPlayed;
			dict["rlvln"] = _persistentData.data.lastLevelPlayedName;

            dict["pcf"] = trackingCall.prechargeFriends;

			AddStreakData(dict);
            Tracking.Tracking.Track("sor", dict);

            var base_json = new Dictionary<string, object>();
            // start to write json format
            base_json["level"] = trackingCall.currentLevel.ToString();
            base_json["avatarID"] = trackingCall.avatarID.ToString();
            base_json["miniID"] = trackingCall.miniID.ToString();
            var prefix = "pre_buff_";
            for (int i = 0; i < trackingCall.preStageItemID.Length; i++)
            {
                base_json[prefix + i] = trackingCall.preStageItemID[i].ToString();
            }
        }

		/// <summary>
		/// Reuses the round id and clock from TrackRoundStart; without a round start in between,
		/// the previous id is sent and the duration runs from the last reset of _roundStart.
		/// </summary>
		private void TrackRoundEnd(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			dict["round_id"] = _persistentData.data.roundId;

			// Whole seconds, truncated: a round of 59.9 s reports 59.
			int duration = (int)Alsanor.ThreadSafe.Time.UtcNow().Subtract(_roundStart).TotalSeconds;

			dict["duration"] = duration;
			dict["mmove"] = trackingCall.maxMoves;
			dict["move"] = trackingCall.moves;
			dict["score"] =  trackingCall.score;
			dict["stars"] =  trackingCall.stars;

			// Round Outcome
			var levelData = GetCurrentLevelData(trackingCall);

			// Any other result value leaves outcome at 0 and changes no counters.
			int outcome = 0;
			switch (trackingCall.result)
			{
				// O = Loss
				case RoundStats.Result.Lost:
					_persistentData.data.failStreak++;
					_persistentData.data.reducedFailStreak++;
					_persistentData.data.winStreak = 0;
					_persistentData.data.roundsLost++;

					// Defeats are counted toward a level only until its first win, so qfwin stops
					// growing after the level is beaten.
					if (levelData.roundsWon < 1)
						levelData.defeatsUntilWin++;

					outcome = 0;
					break;

				// 1 = Win
				case RoundStats.Result.Won:
					_persistentData.data.failStreak = 0;
					_persistentData.data.reducedFailStreak = 0;
					_persistentData.data.winStreak++;
					_persistentData.data.roundsWon++;
					levelData.roundsWon++;

					outcome = 1;
					break;

				// 2 = Quit
				case RoundStats.Result.Quit:
					_persistentData.data.failStreak++;

					if (levelData.roundsWon < 1)
						levelData.defeatsUntilWin++;

					if(trackingCall.moves > 0)//this is tricky: the quit could come e.g. from a swipe blocker, so only count as lost when at least one move was done
					{
						_persistentData.data.reducedFailStreak++;
						_persistentData.data.roundsLost++;
					}
					else if (levelData.roundsWon < 1)
					{
						// A zero-move quit before the first win still counts in defeatsUntilWin,
						// but is also counted here, so fwin subtracts it again.
						levelData.earlyQuitsUntilWin++;
					}

					_persistentData.data.winStreak = 0;

					outcome = 2;
					break;
			}

			AddStreakData (dict);
			dict["tw_rounds"] = _persistentData.data.roundsWon;
			dict["tl_rounds"] = _persistentData.data.roundsLost;
			dict["outcome"] = outcome;

			dict["rlvl_rounds"] = levelData.roundsPlayed;
			dict["rlvl_wrounds"] = levelData.roundsWon;
			dict["qfwin"] = levelData.defeatsUntilWin;
			dict["fwin"] = levelData.defeatsUntilWin - levelData.earlyQuitsUntilWin;

			dict["mobj"] =  trackingCall.objectiveItemsRequired;
			dict["obj"] =  trackingCall.objectiveItemsCollected;

			dict["pms"] = trackingCall.extraMovesBought;

			// Made by swapping (gluckgefuhl)
			dict["sswap"] = trackingCall.singleMovesCreated;
			dict["bswap"] = trackingCall.doubleMovesCreated;
			dict["m5"] = trackingCall.bulletsCreated;
			dict["m6"] = trackingCall.bombsCreated;
			dict["m7"] = trackingCall.rainbowsCreated;
			dict["mug"] = trackingCall.supersMerged;

			// Init data for usage statistic
			dict["cu"] = trackingCall.companionUsed;
			dict["rcc"] = trackingCall.movesCompanionCharged;
			dict["rcu"] = trackingCall.averageAmountMovesBeforeCompanion;
			dict["pcu"] = trackingCall.possibleAmountCompanionCharges;

			// Possible Moves
			dict["pma"] = trackingCall.possibleMovesStats.mean;
			dict["pmmed"] = trackingCall.possibleMovesStats.median;
			dict["pmmin"]= trackingCall.possibleMovesStats.min;
			dict["pmmax"] = trackingCall.possibleMovesStats.max;

            //preCharge friends
            dict["pcf"] = trackingCall.prechargeFriends;
            //bonus_name
            dict["bonus_name"] = trackingCall.bonus_name;

            //addBoostdata
            AddBoostUsageData(dict, trackingCall);
			AddBelledexData(dict, trackingCall);
			Tracking.Tracking.Track("eor", dict);

            var base_json = new Dictionary<string, object>();
            // start to write json format
            base_json["level"] = trackingCall.currentLevel.ToString();
            base_json["win"] = trackingCall.result.ToString();
            base_json["score"] = trackingCall.score.ToString();
            base_json["stars"] = trackingCall.stars.ToString();
            base_json["maxMoves"] = trackingCall.maxMoves.ToString();
            base_json["useMoves"] = trackingCall.moves.ToString();
            base_json["comSkillNum"] = trackingCall.skill_times.ToString();
            base_json["objectiveCollect"] = trackingCall.objectiveItemsCollected.ToString();
            base_json["objectiveRequired"] = trackingCall.objectiveItemsRequired.ToString();
            base_json["is_luckbonus"] = trackingCall.isGoldBonus.ToString();
        }

		/// <summary>
		/// Copies the collection, mission and companion figures from the call and adds the daily
		/// counters that RoundEnd has just updated.
		/// </summary>
		private void AddBelledexData(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			dict["allstars"] = trackingCall.allStars;
			dict["alldia"] = trackingCall.allDiamonds;
			dict["allcoin"] = trackingCall.allCoins;

			dict["mdaily"] = trackingCall.dailyMissionNum;
			dict["mnormal"] = trackingCall.normalMissionNum;

			dict["allItems"] = trackingCall.allAvatarItemNum;

			string prefix = "psi_";
			for (int i = 0; i < trackingCall.preStageItemID.Length; i++)
			{
				dict[prefix + i] = trackingCall.preStageItemID[i];
			}

			prefix = "imini_";
			for (int i = 0; i < trackingCall.allMiniID.Length; i++)
			{
				var miniid = trackingCall.allMiniID[i];
				// The key is built from the mini id itself rather than from the index, so repeated
				// ids end up as one key.
				dict[prefix + miniid] = miniid;
			}


			dict["nmini"] = trackingCall.allMiniNum;

			dict["days"] = _persistentData.data.onlineDays;
			dict["dmin"] = _persistentData.data.onlineMinutesOfDay;
			dict["denergy"] = _persistentData.data.energyOfDay;

			dict["skill"] = trackingCall.companionSkill;
			dict["lubonus"] = trackingCall.lucky_bonus;
			dict["gbonus"] = trackingCall.isGoldBonus;
			dict["charid"] = trackingCall.avatarID;

			dict["skltms"] = trackingCall.skill_times;
			dict["minid"] = trackingCall.miniID;

			dict["saveVer"] = trackingCall.saveVer.ToString();

			// Always writes con0, con1 and con2, filling missing slots with 0. Example: two avatar
			// items give con2 = 0, and extra items past three are left out.
			int itemID=0;
			for (int i = 0; i<3; i++)
			{
				itemID = 0;
				if (i<trackingCall.itemIDofAvatar.Length)
				{
					itemID = trackingCall.itemIDofAvatar[i];
				}
				dict["con"+i] = itemID;
			}
		}

		/// <summary>
		/// The three arrays are matched by index: TileClear maps to ib_ct/ib_ct_p, Hailstorm to
		/// ib_hs/ib_hs_p, and ItemSwap to ib_is/ib_is_p.
		/// </summary>
		private void AddBoostUsageData(Dictionary<string, object> dict, TrackingCall trackingCall)
		{

			string[] trackingKeysBought = new string[] { "ib_ct", "ib_hs", "ib_is" };
			string[] trackingKeysPurchased = new string[] { "ib_ct_p", "ib_hs_p", "ib_is_p" };
			Hex4.BoostType[] boostTypes = new Hex4.BoostType[] { Hex4.BoostType.TileClear, Hex4.BoostType.Hailstorm, Hex4.BoostType.ItemSwap };

			for (int i = 0; i < trackingKeysBought.Length && i < boostTypes.Length; ++i)
			{
				int boostAmountUsed;
				//how many boosts were bought in total
				trackingCall.boostsUsed.TryGetValue(boostTypes[i], out boostAmountUsed);
				dict[trackingKeysBought[i]] = boostAmountUsed;
				//how many of them were purchased
				boostAmountUsed = 0;
				trackingCall.purchasedBoostsUsed.TryGetValue(boostTypes[i], out boostAmountUsed);
				dict[trackingKeysPurchased[i]] = boostAmountUsed;
			}
		}

		/// <summary>
		/// Per-level stats are keyed by level name, not number. An entry is created and stored on
		/// the first request, so later calls for the same name get it back.
		/// </summary>
		private TrackingServiceData.LevelData GetCurrentLevelData(TrackingCall trackingCall)
		{
			string level = trackingCall.currentLevelName;
			TrackingServiceData.LevelData levelData;

			if (!_persistentData.data.levelData.TryGetValue(level, out levelData))
			{
				_persistentData.data.levelData[level] = levelData = new TrackingServiceData.LevelData();
			}

			return levelData;
		}

		private void TrackFunnel(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			// Funnel steps may repeat or move forward, but never go back: a step below the stored
			// one is dropped without sending anything.
			if (_persistentData.data == null || trackingCall.funnelId < _persistentData.data.lastFunnelStep)
			{
				// Invalid order
				return;
			}
			_persistentData.data.lastFunnelStep = trackingCall.funnelId;

			dict["step_number"] = trackingCall.funnelId;
			dict["step_description"] = trackingCall.funnelName;
			Tracking.Tracking.Track("funnel", dict);

			var events = new Dictionary<string, object>();
			events.Add("step_description",trackingCall.funnelName);
		}

		/// <summary>
		/// Logs an error and sends nothing when the call has no transaction data.
		/// </summary>
		private void TrackHardCurrencyTransaction(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			if (trackingCall.transactionData == null)
			{
				Log.Error("TrackingCall.transactionData == null", string.Empty);
				return;
			}

			var transactionData = trackingCall.transactionData;
			dict["type"] = transactionData.type;
			dict["amb"] = transactionData.amountBought;
			dict["ams"] = transactionData.amountSpent;
			dict["item"] = transactionData.item;
			dict["abb"] = transactionData.amountBeforeBuying;

			// num_round appears only when the bought item is in the call's itemsBought.
			if (trackingCall.itemsBought.ContainsKey(transactionData.item))
			{
				dict["num_round"] = trackingCall.itemsBought[transactionData.item];
			}
			
			// Integer percent of the objective done, rounded down: 7 of 20 gives 700 / 20 = 35. It
			// is skipped when nothing is required, so there is no division by zero.
			if(trackingCall.objectiveItemsRequired > 0)
			{
				dict["pdone"] = trackingCall.objectiveItemsCollected*100 / trackingCall.objectiveItemsRequired;
			}

			AddStreakData(dict);
			Tracking.Tracking.Track("hact", dict);
		}

		/// <summary>
		/// Keeps the daily counters up to date. The first round of a new day increments onlineDays
		/// and starts energy and minutes over; later rounds add to them.
		/// </summary>
		private void RoundEnd(TrackingCall trackingCall)
		{
			DateTime utcNow = DateTime.UtcNow;
			DateTime lastPlayed = _persistentData.data.lastPlayDateTime;
			if (utcNow.Year > lastPlayed.Year || utcNow.Month > lastPlayed.Month || utcNow.Day > lastPlayed.Day)
			{
				//reset daily count when the player plays the first round of a new day
				//The round needs to be counted as the last round of the player's previous day, though
				DateTime energyStatsNow = DateTime.UtcNow;
				TimeSpan timeSpan = energyStatsNow.Subtract(_sessionStart);

				// On a new day energy restarts at this round's cost, and minutes count the whole
				// time since the session started, not only this round.
				_persistentData.data.energyOfDay = trackingCall.energyCost;
				_persistentData.data.onlineMinutesOfDay = (int)timeSpan.TotalMinutes;

				_persistentData.data.onlineDays++;

				_persistentData.data.lastPlayDateTime = DateTime.UtcNow;
			}
			else
			{
				// Whole minutes since the round clock started, truncated: a round of 2 min 50 s
				// adds 2.
				int duration = (int)Alsanor.ThreadSafe.Time.UtcNow().Subtract(_roundStart).TotalMinutes;
				_persistentData.data.energyOfDay += trackingCall.energyCost;
				_persistentData.data.onlineMinutesOfDay += duration;
			}
		}
	}
}
