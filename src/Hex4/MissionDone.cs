using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Reports progress to the missions (MissionDoneSignal with a MissionVO): every main and daily
	/// mission whose goal type is the report's type, and whose goalPara2 is 0 (any) or the
	/// report's para (such as the level number of "clear level 1"), advances by num, or is set to
	/// num for totals. A mission that reaches its goal becomes done and its reward claimable
	/// (MissionData state 1), which the mission screens list first and count on their badges.
	/// Daily missions start over first on a new day, so the first report of the day counts.
	/// When anything changed, the user is saved locally and RefreshMissionSignal updates the
	/// badges.
	/// </summary>
	public class MissionDone : Command
	{
		[Inject]
		public MissionVO mission { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IMissionConfigList missionConfigs { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public RefreshMissionSignal refreshMission { get; set; }

		public override void Execute()
		{
			if (mission == null)
			{
				return;
			}

			MissionData missionData = user.missionData;
			bool changed = missionData.CheckIsNewDay(missionConfigs.DailyMissionConfigs);
			changed |= Report(missionConfigs.MissionConfigs, missionData);
			changed |= Report(missionConfigs.DailyMissionConfigs, missionData);

			if (changed)
			{
				saveUser.Dispatch(true);
				refreshMission.Dispatch();
			}
		}

		/// <summary>
		/// Returns true when a mission of the list changed; done and collected missions keep
		/// their value (MissionData.AddMissionProgress).
		/// </summary>
		private bool Report(IList<IMissionConfig> missions, MissionData missionData)
		{
			bool changed = false;
			foreach (IMissionConfig config in missions)
			{
				if (config.goalType != mission.type)
				{
					continue;
				}
				if (config.goalPara2 != 0 && config.goalPara2 != mission.para)
				{
					continue;
				}
				int before = missionData.GetMissionData(config.id);
				missionData.AddMissionProgress(config, mission.num, mission.setValue);
				changed |= missionData.GetMissionData(config.id) != before;
			}
			return changed;
		}
	}
}
