/*
 * Declares a puzzle view with close and share events and a bool award event. It has a settable
 * localization service and an init call that takes the user, the mission config list and the
 * reward dictionary.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IPuzzleView : IWireableView, IMediatableView
	{
		event Action onClose;
		event Action onShare;
		event Action<bool> onGetAward;

		ILocalizationService localizationService { get; set; }

		void InitPuzzleView (IUser user, IPuzzleMissionConfigList missionConfigList, IRewardDic rewardDic);
	}
}
