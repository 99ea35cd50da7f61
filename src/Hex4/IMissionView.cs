/*
 * Mission screen. The mediator supplies mission configs, progress data, rewards and localization,
 * and updates mission and daily counts. The view raises award claims carrying the reward, a flag
 * and the mission, an int for claiming all, and map toggles.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IMissionView : Strange.Mediators.IMediatableView
	{
		event Action onCancel;
		event Action<IReward, bool, IMissionConfig> onGetAward;
		event Action onRefreshMissionNum;
		event Action onMission;
		event Action<bool> onEnableMap;

		event Action<int> onGetAllAward;

		string timeTitleStr { set; }
		string progressStr { set; }
		string missionAwardStr { set; }

		void SetMissionList(IMissionConfigList missionConfigs, MissionData missionData, IRewardDic rewardDic, ILocalizationService localService);
		void RefreshMissionNum(int num);
		void RefreshDailyMissionNum(int num);
	}
}
