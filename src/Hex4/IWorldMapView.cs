/*
 * World map view contract: many events carry clicks, load and animation notices out, while
 * settable services and level counts, plus methods for progress, user picture, gestures, corner
 * animation and friends, drive it in.
 */
using Alsanor.Strange.Mediators;
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IWorldMapView : IWireableView
	{
		event Action<int> onLevelClicked;
        event Action<int> onLevelLockClicked;
		event Action onUnlockAnimationFinished;
		event Action mapLoaded;
		event Action<int> updateCurrentMapLevelNum;
		event Action onDelayAction;
		event Action onApplicationQuit;
		event Action<bool, string> onForceSetWorldMapDrag;
		event Action<bool> onCornerAnimationStop;
		event Action<int> onReachLockLevel;
		event Action<WorldMapMiniLevelView> onRefreshMiniLevel;
		event Action<WorldMapMiniLevelView> onMiniLevelClick;
		event Action<int> onMiniLockClick;

		event Action<WorldMapCorner> onRefreshCorner;
		event Action<int> onGotMini;
		event Action<WorldMapMiniLevelView> onShowMiniLevelView;
		string comingSoonText { set; }

		/// <summary>
		/// audioService and imageCache are read-write here, unlike the write-only orientatedView
		/// from IWireableView.
		/// </summary>
		IAudioService audioService { get; set; }
		IImageCachingService imageCache { get; set; }
		int maxLevelNum { get; set; }
        /// <summary>
        /// _maxLockLevelNum sits beside maxLevelNum, and UpdateLevelProgress also takes a
        /// maxLockLevelNum argument.
        /// </summary>
        int _maxLockLevelNum { get; set; }

		void RemoveFriendPictures();
		/// <summary>
		/// starsPerLevel is an int array, while currentLevel, maxLevel, newLevel, newStars and
		/// maxLockLevelNum are single ints and avatarAnimated is the only flag.
		/// </summary>
		void UpdateLevelProgress(int currentLevel, int maxLevel, int[] starsPerLevel, bool avatarAnimated, int newLevel, int newStars, int maxLockLevelNum);
		void SetUserPicture(UnityEngine.Sprite picture,int h_id);
		void SetFingerGesture(bool value);
		void ShowCornerAnim(int index,Action callback);

		void ShowFriendOnMap(List<FriendData> allFriends);
		void ClearMapFriends();
	}
}
