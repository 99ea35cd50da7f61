/*
 * Mediates the boost shop screen. Buying one boost stores its type in boostPurchase, where the
 * success screen reads it. It installs a completion handler that opens "!BoostPurchaseSuccessful"
 * and dispatches a single purchase. Asking for help opens the common confirm view with a localized
 * message. Closing plays a button sound and dispatches "!Close". The frame update listener returns
 * early unless the view is visible.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Alsanor.Hex4 {
	public class BoostShopMediator : ManagedMediator<IBoostShopView> {
		#region context
		[Inject]
		public IBoostsConfig boostsConfig { get; set; }

		[Inject]
		public BuyBoostsSignal buyBoost { get; set; }

		[Inject]
		public IBoostPurchase boostPurchase { get; set; }

		[Inject]
		public IBuyBoostsEnvironment buyBoostsEnvironment { get; set; }

		[Inject]
		public FrameUpdateSignal frameUpdate { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IMFS mfs { get; set; }
		
		[Inject]
		public IFacebookService facebook { get; set; }

		[Inject]
		public ICommonConfirm commonConfirmContext {get;set;}

		[Inject]
		public ISettings settings {get;set;}
		#endregion

		#region listener binding
		protected override void WireUp() {
			view.onClose += OnClose;
			view.onPurchase += OnPurchase;
			view.onAskForHelp += OnAskForHelp;
			frameUpdate.AddListener(FrameUpdate);
		}

		protected override void TearDown() {
			view.onClose -= OnClose;
			view.onPurchase -= OnPurchase;
			view.onAskForHelp -= OnAskForHelp;
			frameUpdate.RemoveListener(FrameUpdate);
		}
		#endregion

		#region implementation

		private void OnPurchase(BoostType type) {
			var managedViewEvent_ = managedViewEvent;

			// The handler runs only when the purchase completes, and the screen change happens
			// there, not here.
			buyBoostsEnvironment.completeHandler = delegate {
				managedViewEvent_.Dispatch("!BoostPurchaseSuccessful");
			};

			// Set before dispatching, so anything reading boostPurchase during or after the
			// purchase sees this type.
			boostPurchase.type = type;

			buyBoost.Dispatch(1, true);
		}

		private void OnAskForHelp(BoostType type) {
			// The confirm context is filled before the view event, so the common view reads these
			// values when it opens.
			commonConfirmContext.descLabel = localizationService.GetText("common_tips_facebook_unavaliable");
			commonConfirmContext.state = 5;
			managedViewEvent.Dispatch("!ShowCommonView");
		}


		protected override void OnShow() {
			// The title is set before base.OnShow so the view shows it when it appears.
			view.title = localizationService.GetText("ui_boostshop_title");

			base.OnShow();
		}

		#endregion

		#region UI eventhandlers
		private void OnClose() {
			audioService.Play(AudioId.NeutralButton);
			managedViewEvent.Dispatch("!Close");
		}
		#endregion

		private void FrameUpdate(float delta) {
			// Skips all work while the view is not visible.
			if (_viewState != UIFlow.ViewState.Visible) return;
			int now = Alsanor.ThreadSafe.Time.EpochTime();
		}
	}
}
