using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Drives the full screen recipe animation of the my page ("!ShowMypageRecipeAni"): it plays
	/// the recipe that the page or the recipe book asks for (ShowMypageRecipeAniSignal, sent
	/// right after the screen opens) until the player closes it; then the page below can be
	/// dragged again (ResumeMypageDragSignal).
	/// </summary>
	public class MypageRecipeAniMediator : ManagedMediator<IMypageRecipeAniView>
	{
		[Inject]
		public ShowMypageRecipeAniSignal showMypageRecipeAni { get; set; }

		[Inject]
		public ResumeMypageDragSignal resumeMypageDrag { get; set; }

		protected override void WireUp()
		{
			view.onCancel += OnCancel;
			showMypageRecipeAni.AddListener(OnShowMypageRecipeAni);
		}

		protected override void TearDown()
		{
			view.onCancel -= OnCancel;
			showMypageRecipeAni.RemoveListener(OnShowMypageRecipeAni);
		}

		private void OnShowMypageRecipeAni(int avatarID, List<int> items, IAvatarAnimation animation)
		{
			audioService.Play(AudioId.MenuAppearance, true);
			view.AddAnimation(avatarID, items, animation);
		}

		private void OnCancel()
		{
			audioService.Play(AudioId.NeutralButton, true);
			resumeMypageDrag.Dispatch();
			managedViewEvent.Dispatch(_screenId + UI_EVENT_CLOSE);
		}
	}
}
