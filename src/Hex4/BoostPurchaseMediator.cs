/*
 * Drives the boost purchase popup. RefreshView copies the selected boost and its skill from
 * boostPurchase into the view, places the window at the stored x and y, and hides the discount
 * badge on that boost's button. Buying installs a completion handler and dispatches the buy signal
 * with a count of 1 or 3. When that handler runs, it updates the boost UI, returns to the game,
 * shows the boost bubble after 0.2 seconds and restores the discount badge. Closing resumes the
 * game after 0.2 seconds, returns to the game and also restores the badge.
 */
using UnityEngine;

namespace Alsanor.Hex4 {
	public class BoostPurchaseMediator : ManagedMediator<IBoostPurchaseView> {
		
		#region context
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IBoostPurchase boostPurchase { get; set; }

		[Inject]
		public BuyBoostsSignal buyBoost { get; set; }

		[Inject]
		public ResumeGameSignal resumeGame { get; set; }

		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }

		[Inject]
		public UpdateBoostsUISignal updateBoostsUI { get; set; }

		[Inject]
		public ShowBoostBubbleSignal showBoostBubble { get; set; }

		[Inject]
		public ShowBoostButtonDiscountSignal showBoostDiscount { get; set; }

		[Inject]
		public IBuyBoostsEnvironment buyBoostsEnvironment { get; set; }
		
		[Inject]
		public UpdateAppUISignal updateAppUI { get; set; }

		[Inject]
		public IBuyCurrencyEnvironment buyCurrencyEnvironment {get; set;}

		#endregion
		BoostData _boost;

		#region listener binding
		protected override void WireUp() {
			updateAppUI.AddListener(SyncCoinCurrency);
			view.onClose += OnClose;
			view.onPurchase += OnPurchase;
			view.onAddCurrency += OnAddCurrency;
		}

		protected override void TearDown() {
			updateAppUI.RemoveListener(SyncCoinCurrency);
			view.onClose -= OnClose;
			view.onPurchase -= OnPurchase;
			view.onAddCurrency -= OnAddCurrency;
		}
		#endregion

		#region implementation

		public override void RefreshView() {
			var boost = boostPurchase.type;

			// Keys are built from the boost enum's string form, so a boost named X uses
			// "boosts_description_X".
			view.captionText = localizationService.GetText("boosts_description_"+boost);
			view.titleText = localizationService.GetText("boosts_buy_title_" + boost);
			
			// Boost values start at 1, so value 1 selects icon index 0.
			view.infoIconIndex = (int)boost-1;
			
			view.SetPos(boostPurchase.x, boostPurchase.y);
			
			view.iconName = boostPurchase.skill.icon;
			// Stores the localized detail back into the shared skill object before handing it to
			// the view.
			boostPurchase.skill.detail = localizationService.GetText(boostPurchase.skill.detailKey);
			view.itemDescr = boostPurchase.skill.detail;
			view.itemName = boostPurchase.skill.name;
			view.price1 = boostPurchase.skill.cost_1.ToString();
			// The badge shows only when the skill is flagged as discounted and its rate is
			// positive. A rate of 20 gives the text "20%OFF".
			view.showDiscount = boostPurchase.skill.IsDiscount && boostPurchase.skill.discount_rate > 0;
			view.discountRate = boostPurchase.skill.discount_rate + "%OFF";
			view.price3 = boostPurchase.skill.cost_3.ToString();

			UpdateTimer();

			showBoostDiscount.Dispatch(false, boostPurchase.skill.id);
		}

		private void SyncCoinCurrency() {
		}

		#endregion

		#region UI event handlers
		private void OnAddCurrency() {
			TrackPayment.currentReason = "level_boosts";
			// The currency screen opens with no purchase completion handler attached.
			buyCurrencyEnvironment.completeHandler = null;
			managedViewEvent.Dispatch("!AddCurrency");
		}
		
		private void OnClose() {
			// The signal is copied into a local so the delayed lambda captures that object itself.
			var resume = resumeGame;
			delayedExecution.Dispatch(0.2f, ()=> {
				resume.Dispatch();
			});
			
			managedViewEvent.Dispatch("!BackToGame");
			showBoostDiscount.Dispatch(true, boostPurchase.skill.id);
		}
		
		private void OnPurchase(int num) {
			var showBoostBubble_ = showBoostBubble;
			var updateBoostsUI_ = updateBoostsUI;
			var managedViewEvent_ = managedViewEvent;
			var delayedExecution_ = delayedExecution;

			var boost = boostPurchase.type;
			var skill = boostPurchase.skill;

			// The handler runs when the purchase completes, not here. boost and skill are captured
			// now, while the badge restore reads boostPurchase.skill at the time the handler runs.
			buyBoostsEnvironment.completeHandler = delegate() {
				updateBoostsUI_.Dispatch(boost);
				managedViewEvent_.Dispatch("!BackToGame");
				delayedExecution_.Dispatch(0.2f, ()=> {
					showBoostBubble_.Dispatch(true, boost, skill);
				});
				
				showBoostDiscount.Dispatch(true, boostPurchase.skill.id);
			};
			
			// num comes from the view's one- or three-item buttons.
			buyBoost.Dispatch(num, true);
		}


		private void UpdateTimer (float delta = 0) {
			// Does nothing unless the view is visible.
			if (_viewState != UIFlow.ViewState.Visible) return;
		}
		#endregion
	
	}
}
