/*
 * Fills the boost purchase success screen with localized title, info, button and amount texts. It
 * selects the info icon for the purchased boost type before the base show runs. Continue closes
 * the screen with the "!Continue" event.
 */
using UnityEngine;

namespace Alsanor.Hex4 {
	public class BoostPurchaseSuccessfulMediator : ManagedMediator<IBoostPurchaseSuccessfulView> {

		#region context
		[Inject]
		public IBoostPurchase boostPurchase { get; set; }

		#endregion

		#region listener binding
		protected override void WireUp() {
			view.onContinue += OnContinue;
		}

		protected override void TearDown() {
			view.onContinue -= OnContinue;
		}
		#endregion

		protected override void OnShow ()
		{
			var boost = boostPurchase.type;

			view.title = localizationService.GetText("ui_boostshop_success_title");
			view.info = localizationService.GetText("ui_boostshop_success_info");
			view.buttonText = localizationService.GetText("ui_boostshop_success_continue");
			view.amountText = localizationService.GetText("ui_boosts_times");
			
			// Boost values start at 1, so value 2 shows icon index 1.
			view.infoIconIndex = (int)boost - 1;
			
			base.OnShow();
		}

		#region UI event handlers

		private void OnContinue() {
			managedViewEvent.Dispatch("!Continue");
		}
		#endregion
	}
}
