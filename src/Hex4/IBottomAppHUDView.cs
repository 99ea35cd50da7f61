/*
 * Declares the bottom HUD, which raises one parameterless event per entry button. The caller
 * refreshes it with tips, unlocked entries for the current level, star count with theme, avatar
 * icon, mission count, activity and puzzle state.
 */
using System;

namespace Alsanor.Hex4
{
	public interface IBottomAppHUDView : IWireableView
	{
		event Action onShowInbox;
		event Action onShowBoostShop;
		event Action onGacha;
		event Action onAvatar;
		event Action onMission;
		event Action onPuzzle;
		event Action onFriend;
		event Action onSetting;

		void ShowNewTip(bool visible);
		void UnlockEntry(IUnlockConfigList config, int curr_level);
		void SetStarNum(int starNum, IThemeLevel theme, string themeName);
		void SetAvatarTip(bool visible);
		void RefreshMissionNum(int num);
		void SetAvatar(string icon);
		void ShowGachaTip(bool show);
		void SetActivity(IActivityConfig activity);
		void SetPuzzleNew(bool hasNew);
	}
}
