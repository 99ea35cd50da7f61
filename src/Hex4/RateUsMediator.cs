/*
 * Fills the rate-us dialog with localized text. Either button dispatches the cleanup and restart
 * events, and rating also opens the configured address when one is set.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public class RateUsMediator : ManagedMediator<IRateUsView>
	{
		[Inject]
		public ISettings settings { get; set; }
		
		protected override void WireUp()
		{
			view.onRateUs += OnRateUs;
			view.onDecline += OnDecline;
		}
		
		protected override void TearDown()
		{
			view.onRateUs -= OnRateUs;
			view.onDecline -= OnDecline;
		}
		
		protected override void OnShow()
		{
			// Labels are set before base.OnShow runs its own show logic.
			view.titleText = localizationService.GetText("ui_rate_us_title");
			view.captionText = localizationService.GetText("ui_rate_us_caption");
			view.rateUsText = localizationService.GetText("button_rate_us");
			view.declineText = localizationService.GetText("button_decline");
			
			base.OnShow();
		}
		
		void OnRateUs()
		{
			Quit();
			
			// Quit has already dispatched the restart events, so the URL opens after them; a blank
			// URL skips opening.
			if(settings.rateUsURL != string.Empty)
			{
				Application.OpenURL(settings.rateUsURL);
			}
		}
		
		void OnDecline()
		{
			Quit();
		}
		
		void Quit()
		{
			// Screen-specific cleanup is dispatched before the general restart.
			managedViewEvent.Dispatch(_screenId + "!RestartCleanup");
			managedViewEvent.Dispatch("!Restart");
		}
	}
}
