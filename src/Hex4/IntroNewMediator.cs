/*
 * Mediates the alternative intro screen. It fills the view's localized labels on show and toggles
 * the login incentive text as the Facebook login state changes. When the intro animation finishes,
 * it refreshes the user and sends them to the world map if any level was reached, or otherwise
 * starts level 0 directly.
 */
using System;

namespace Alsanor.Hex4
{
    public class IntroNewMediator : ManagedMediator<IIntroNewView>
    {
		[Inject]
		public IFacebookService facebookService { get; set; }
		
		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public ILevelList levelList { get; set; }
		
		[Inject]
		public RefreshUserSignal refreshUser { get; set; }
		
		[Inject]
		public CurrentLevelIndexChangedSignal currentLevelIndexChanged { get; set; }
		
		[Inject]
		public TrackFunnelSignal trackFunnel { get; set; }
        protected override void WireUp()
        {
            view.onStart += OnStart;
            view.onAnimationFinished += OnAnimationFinished;
            view.onEdit += OnEdit;
			facebookService.onLogin += UpdateForFacebookStatus;
        }

        protected override void TearDown()
        {
            view.onStart -= OnStart;
            view.onAnimationFinished -= OnAnimationFinished;
            view.onEdit -= OnEdit;			
			facebookService.onLogin -= UpdateForFacebookStatus;
        }
		
		/// <summary>
		/// The incentive text is visible only while the Facebook state is LoggedOut.
		/// </summary>
		private void UpdateForFacebookStatus()
		{
			view.SetLoginIncentiveTextAction(facebookService.state == FacebookState.LoggedOut);
		}
		
		/// <summary>
		/// Labels and the incentive visibility are set before base.OnShow runs.
		/// </summary>
		protected override void OnShow()
		{
			view.startButtonText = localizationService.GetText("button_newintro_play");
			view.facebookLoginText = localizationService.GetText("button_newintro_login");
			view.loginIncentiveText = localizationService.GetText("ui_newintro_login_incentive");
			UpdateForFacebookStatus();
			base.OnShow();
		}
		
		void OnStart()
		{
			audioService.Play(AudioId.NeutralButton, true);
			audioService.Play(AudioId.IntroScreenLaunchCat, true);
		}
		
		private void OnAnimationFinished() 
		{	
			// A user refresh is requested before maxLevelIndex is read for routing.
			refreshUser.Dispatch(new ReturnValue<bool>());
			
			if(user.maxLevelIndex > 0)
			{
				managedViewEvent.Dispatch("!ShowWorldMap");
			}
			else
			{				
				// A new player starts at level 0. The index is set and currentLevelIndexChanged is
				// dispatched before !StartLevel.
				levelList.currentLevelIndex = 0;
				currentLevelIndexChanged.Dispatch();
				managedViewEvent.Dispatch("!StartLevel");
			}
			
			// The funnel event is sent after navigation for both routes.
			trackFunnel.Dispatch((int)TrackingFunnel.Type.NewUser, "play_button");
		}
		
		private void OnEdit()
		{
			
		}
    }
}
