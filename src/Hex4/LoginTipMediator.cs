/*
 * Mediator for a sign-in prompt. RefreshView plays a sound and shows a localized description.
 * Confirm marks the social identity service active and signs in unless the service reports login
 * as denied. Both confirm and close dispatch this screen's close event and then, 0.2 seconds
 * later, the unlock-entry signal.
 */
using Alsanor.Hex4;
using strange.extensions.context.impl;
using Pitaya.Services;
namespace Alsanor.Hex4

{
	public class LoginTipMediator : ManagedMediator<ILoginTipView>
	{

        [Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
        public UnlockEntrySignal unlockEntrySignal { get; set; }

        [Inject]
        public IUser user { get; set; }

		[Inject]
        public IUnlockConfigList unlockConfigList { get; set; }

        [Inject]
        public ISocialIdentityService socialIdentityService { get; set; }

        protected override void WireUp()
        {
            view.onClose += OnCloseButtonClicked;
			view.onConfirm += OnConfirmButtonClicked;
            base.WireUp();
        }


        protected override void TearDown()
        {
            view.onClose -= OnCloseButtonClicked;
			view.onConfirm -= OnConfirmButtonClicked;
            base.TearDown();
        }

		public override void OnRemove()
		{
			base.OnRemove();
		}

		public override void RefreshView()
		{
            audioService.Play(AudioId.MinikkoGet);
			string desc = null;
			desc = localizationService.GetText("googleplay_popup_desc_google");
			view.SetInfo(desc);
			base.RefreshView();
		}

		void OnConfirmButtonClicked()
		{
			Login();
			OnCloseButtonClicked();
		}

		/// <summary>
		/// active is set before the IsDenyLogin check, so the service is marked active even when
		/// sign-in is skipped.
		/// </summary>
		void Login()
		{
			socialIdentityService.active = true;
			if (!socialIdentityService.IsDenyLogin())
				socialIdentityService.SignIn();
		}

		void OnCloseButtonClicked()
		{
			audioService.Play(AudioId.NeutralButton);
			managedViewEvent.Dispatch(_screenId + UI_EVENT_CLOSE);
			// Queued 0.2 s after the close event, so the unlock-entry signal fires whether the
			// user confirmed or dismissed the prompt.
			Loom.QueueOnMainThread(()=>{
                unlockEntrySignal.Dispatch();
            },0.2f);
		}		
	}
}
