using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Mission award list; claiming raises onGetAward.
	/// </summary>
	public interface IMissionAwardView : Strange.Mediators.IMediatableView
	{
		event Action onCancel;
		/// <summary>
		/// Gets the reward, a flag and the mission config.
		/// </summary>
		event Action<IReward, bool, IMissionConfig> onGetAward;
		event Action onRefreshMissionNum;
		/// <summary>
		/// true enables the map, false blocks it.
		/// </summary>
		event Action<bool> onEnableMap;



		/// <summary>
		/// Chooses daily or regular missions.
		/// </summary>
		bool isDailyMission { set; }

		/// <summary>
		/// Builds the list from configs, progress and rewards.
		/// </summary>
		void SetMissionList(IMissionConfigList missionConfigs, MissionData missionData, IRewardDic rewardDic, ILocalizationService localService);

		/// <summary>
		/// Claims the ready missions of the chosen list and shows their rewards.
		/// </summary>
		void GetAllAward();
	}
}
