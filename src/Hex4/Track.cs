/*
 * Builds and sends a tracking call for the injected call id, filling it with user, level, round
 * and character data through the TrackBase helpers. For round starts and ends it also pushes a
 * separate flat log to pitayaService. That log holds every value as a string, so numbers and
 * booleans go through ToString.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.DeviceInfo;

namespace Alsanor.Hex4
{
	public class Track : TrackBase
	{
		[Inject]
		public TrackingCallId trackingCallId { get; set; }
		[Inject]
		public Pitaya.Services.IPitayaService pitayaService { get; set; }

		public Track () { }

		public override void Execute()
		{
			Log.Info("TRACK : CALL ID " + trackingCallId);

			TrackingCall trackingCall = new TrackingCall
			{
				id = trackingCallId
			};

			// The fill steps run before Track so the call is complete when sent. The pitaya logs
			// below reuse the values these steps set.
			FillUserData(trackingCall);
			FillLevelData(trackingCall);
			FillRoundStats(trackingCall);
			FillSumikkoData(trackingCall);

			trackingService.Track(trackingCall);

			// tracking round info by pitaya
			if(trackingCallId == TrackingCallId.StartOfRound){
				Dictionary<string,string> para = new Dictionary<string,string>();
				para["type"] = "start_of_round";
				para["level"] = trackingCall.currentLevel.ToString();
				para["avatarID"] = trackingCall.avatarID.ToString();
				para["miniID"] = trackingCall.miniID.ToString();

				// use this round buff lv when in start of round
				string format = "pre_buff_";
				// Adds one key per pre-round item id. For example, two ids give pre_buff_0 and
				// pre_buff_1.
				for(var i = 0; i < trackingCall.preStageItemID.Length; i++)
				{
					para[format + i.ToString()] = trackingCall.preStageItemID[i].ToString();
				}
				// version_type and version fall back to an empty string when no build config is
				// current.
				para["version_type"] = BuildEnvironmentConfig.current != null ? BuildEnvironmentConfig.current.buildEnvironment.ToString() : string.Empty;
                para["version"] = BuildEnvironmentConfig.current != null ? BuildEnvironmentConfig.current.appVersion : string.Empty;
                para["device_id"] = DeviceId.uniqueIdentifier;
                pitayaService.pushLog(para);

			}else if(trackingCallId == TrackingCallId.EndOfRound){
				Dictionary<string,string> para = new Dictionary<string,string>();
				para["type"] = "end_of_round";
				para["level"] = trackingCall.currentLevel.ToString();
				para["win"] = trackingCall.result.ToString();
				para["score"] = trackingCall.score.ToString();
				para["stars"] = trackingCall.stars.ToString();
				para["maxMoves"] = trackingCall.maxMoves.ToString();
				para["useMoves"] = trackingCall.moves.ToString();
				para["comSkillNum"] = trackingCall.skill_times.ToString();
				para["objectiveCollect"] = trackingCall.objectiveItemsCollected.ToString();
				para["objectiveRequired"] = trackingCall.objectiveItemsRequired.ToString();
				para["version_type"] = BuildEnvironmentConfig.current != null ? BuildEnvironmentConfig.current.buildEnvironment.ToString() : string.Empty;
                para["version"] = BuildEnvironmentConfig.current != null ? BuildEnvironmentConfig.current.appVersion : string.Empty;
                para["is_luckbonus"] = trackingCall.isGoldBonus.ToString();
                para["device_id"] = DeviceId.uniqueIdentifier;
				para["extraMove"] = trackingCall.extraMovesBought.ToString();
				// A missing climber_continue counter is seeded with 0 so the indexer below doesn't
				// throw a KeyNotFoundException. This writes into the injected round stats.
				if(!roundStats.itemsBought.ContainsKey("climber_continue")){
					roundStats.itemsBought["climber_continue"] = 0;
				}
				para["buyClimber"] = roundStats.itemsBought["climber_continue"].ToString();
				para["buyAnyBuff"] = IsBoughtBuff().ToString();
				pitayaService.pushLog(para);
			}
		}

		/// <summary>
		/// Returns true when a continue, an extra-moves purchase or an extra boost was bought this
		/// round; for example, climber_continue 0 and extra_moves 2 give true. Missing counters are
		/// added as 0 first.
		/// </summary>
		bool IsBoughtBuff(){
			if(!roundStats.itemsBought.ContainsKey("climber_continue")){
				roundStats.itemsBought["climber_continue"] = 0;
			}
			if(!roundStats.itemsBought.ContainsKey("extra_moves")){
				roundStats.itemsBought["extra_moves"] = 0;
			}
			if(roundStats.itemsBought["climber_continue"] > 0 || roundStats.itemsBought["extra_moves"] > 0 || roundStats.extraBoostBought > 0)
				return true;
			return false;
		}
	}
}
