/*
 * Runs the avatar unlock screen. It plays the unlock sound and picks the avatar unlocked at the
 * user's highest level. It gives the view that avatar's type plus "_unlock" as the animation name,
 * refreshes the view, and records a funnel step. Cancel announces the new avatar, stores its id in
 * the UI state, closes the screen, and signals the unlock entry half a second later.
 */
using UnityEngine;

namespace Alsanor.Hex4 {
	public class AvatarUnlockMediator : ManagedMediator<IAvatarUnlockView> {
		#region context
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public GetNewAvatarSignal getNewAvatarSignal { get; set; }

		[Inject]
		public UnlockEntrySignal unlockEntrySignal { get; set; }

		[Inject]
		public ICharacterInfoList avatarDic { get; set; }

		[Inject]
		public TrackFunnelSignal trackFunnel { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		#endregion

		#region listener binding
		protected override void WireUp() {
			view.onCancel += OnCancel;
		}

		protected override void TearDown() {
			view.onCancel -= OnCancel;
		}
		#endregion

		public override void RefreshView()
		{
			audioService.Play(AudioId.AvatarUnlock);

			var avatarID = avatarDic.GetCurrentOpenAvatarIDByLevel (user.maxLevelIndex);
		
			// The view uses this name as the prefab name to load, so it must be set before
			// view.Refresh.
			view.avatarName = user.avatarData.GetAvatarType(avatarID) + "_unlock";
			var language = Alsanor.Tracking.Parameters.Language.SystemLanguageISOCode ();
			bool isJp = language.Equals ("jp");
			view.SetLabel (isJp);
			view.Refresh();

			// The step encodes the level. Level index 12 gives 12 * 100 + 71 = 1271.
			int step = user.maxLevelIndex * 100 + 71;
			trackFunnel.Dispatch(step,"avatar unlck id "+avatarID);
		}	

		private void OnCancel() {
			audioService.Play(AudioId.NeutralButton);

			// The id is derived again from the same level index, so it matches the one shown
			// unless maxLevelIndex changed in between.
			var avatarID = avatarDic.GetCurrentOpenAvatarIDByLevel (user.maxLevelIndex);
			getNewAvatarSignal.Dispatch(avatarID);
			uiState.avatarState.getNewAvatarID = avatarID;

			managedViewEvent.Dispatch("!Cancel");

			// Runs after the cancel event, on the main thread, with a 0.5 second delay.
			Loom.QueueOnMainThread (() => unlockEntrySignal.Dispatch(), 0.5f);
		}
	}
}
