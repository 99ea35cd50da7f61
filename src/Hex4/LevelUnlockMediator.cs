/*
 * Drives the paid level-unlock dialog. RefreshView fills the view's labels with the friend-point
 * and coin prices of the level held in uiState.unlockLevel.currentUnlockLevel. The view's
 * first-step buttons call UnlockWithCoin or UnlockWithFriendPoint, which either move to a confirm
 * panel or show a not-enough panel. The confirm handlers charge the user, save, queue the unlock
 * signal 0.4 seconds later and close the dialog. Every price lookup goes through GetUnlockConfig,
 * so the dialog reflects whatever level number uiState holds at call time; with no config, prices
 * show as 0 and the confirm handlers only close.
 */
using Alsanor.Hex4;
using Pitaya.Services;
using UnityEngine;
namespace Alsanor.Hex4

{
	public class LevelUnlockMediator : ManagedMediator<ILevelUnlockView>
	{
		const string UI_EVENT_START_GAME = "!UnlockLevel";

		[Inject]
        public IUser user { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public ICommonConfirm commonConfirmComtext { get; set; }

		[Inject]
		public ILevelUnlockList levelUnlockList { get; set; }

		[Inject]
        public SaveUserSignal saveUser { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public IPitayaService pitaya { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public UnlockLevelSignal unlockLevelSignal { get; set; }

		[Inject]
		public IBuyCoinEnvironment buyCoinEnvironment { get; set; }

		/// <summary>
		/// Subscribes five view events; TearDown removes exactly the same handlers, so any new
		/// event must be added to both methods to keep handlers from firing on a torn-down
		/// mediator.
		/// </summary>
		protected override void WireUp()
		{
			view.onCancel += Cancel;
			view.unlockWithCoin += UnlockWithCoin;
			view.unlockWithFP += UnlockWithFriendPoint;
			view.confirUnlockWithFP += ConfirmUnlockWithFP;
			view.confirUnlockWithCoin += ConfirmUnlockWithCoin;
		}

		protected override void TearDown()
		{
			view.onCancel -= Cancel;
			view.unlockWithCoin -= UnlockWithCoin;
			view.unlockWithFP -= UnlockWithFriendPoint;
			view.confirUnlockWithFP -= ConfirmUnlockWithFP;
			view.confirUnlockWithCoin -= ConfirmUnlockWithCoin;
		}


		/// <summary>
		/// Runs on every refresh. The friend-point cost and total use the same
		/// "ui_level_lock_button_num" format, while the coin cost is shown as the bare number; e.g.
		/// needCoin 300 sets costCoin to "300" and formats the coin confirm subtitle with "300".
		/// </summary>
		public override void RefreshView()
		{
			base.RefreshView();
			audioService.Play(AudioId.MenuAppearance);
			string costFP, costCoin, totalFP;

			costFP = GetUnlockFriendPoint().ToString();
			costCoin = GetUnlockCoin().ToString();
			totalFP = user.friendPoint.ToString();

			view.costFP = localizationService.GetText("ui_level_lock_button_num",costFP);
			view.costCoin = costCoin;
			view.totalFP = localizationService.GetText("ui_level_lock_button_num",totalFP);

            view.confirmFP = localizationService.GetText("ui_level_lock_fp_confirm_subtitle_num",costFP);
            view.confirmCoin = localizationService.GetText("ui_level_lock_coin_confirm_subtitle_num",costCoin);
		}


		void Cancel()
		{
			// Both confirm handlers end here, so the dialog closes whether or not the purchase
			// went through.
			managedViewEvent.Dispatch(UI_EVENT_CANCEL);
		}

		/// <summary>
		/// Looks up the unlock config for the level number currently stored in uiState; it may
		/// return null, and every caller here checks for that.
		/// </summary>
		ILevelUnlock GetUnlockConfig()
		{
			return levelUnlockList.GetLevelUnlockConfig(uiState.unlockLevel.currentUnlockLevel);
		}

		/// <summary>
		/// Returns the friend-point price, or 0 when no config exists, so the labels still render.
		/// </summary>
		int GetUnlockFriendPoint()
		{
			int maxLevelIndex = user.currency;
            var level = GetUnlockConfig();
            if(level != null)
			    return level.needFriendPoint;
            else
                return 0;
		}

		int GetUnlockCoin()
		{
			int maxLevelIndex = user.currency;
			var level = GetUnlockConfig();
            if(level != null)
			    return level.needCoin;
            else
                return 0;
		}

		/// <summary>
		/// First step only: it picks which panel to show and charges nothing. With a null config
		/// the click has no visible effect.
		/// </summary>
		void UnlockWithCoin()
		{
			int coin = user.coin;
			
			var level = GetUnlockConfig();
            if (level != null)
            {
                // The comparison is inclusive: a balance exactly equal to the price, e.g. 300
                // coins for a 300-coin level, goes on to the confirm panel.
                if(coin >= level.needCoin)
                    view.SwitchToCoin();
                else
                    view.ShowOutOf(localizationService.GetText("ui_level_lock_coin_not_enough_subtitle"),localizationService.GetText("ui_level_lock_coin_not_enough_text"));
            }
		}

		/// <summary>
		/// Re-checks the balance at confirm time, because it may have changed since the first step,
		/// before charging, saving and unlocking.
		/// </summary>
		void ConfirmUnlockWithCoin()
		{
			int coin = user.coin;

			var level = GetUnlockConfig();
            if (level != null)
            {
                if(coin >= level.needCoin)
                {
                    SubtractCoin(level.needCoin);
                    saveUser.Dispatch(false);
                    // The unlock is queued 0.4 seconds later, after Cancel below has started
                    // closing the dialog; the lambda captures level, so the level number is fixed
                    // at confirm time.
                    Loom.QueueOnMainThread(()=>
                    {
                        unlockLevelSignal.Dispatch(level.levelNO);
                    },0.4f);
                }
            }
			Cancel();
		}

		/// <summary>
		/// Same flow as the coin path, but friend points are deducted directly on the user rather
		/// than through SubtractCoin.
		/// </summary>
		void ConfirmUnlockWithFP()
		{
			int friendPoint = user.friendPoint;

			var level = GetUnlockConfig();
            if(level != null)
            {
                if(friendPoint >= level.needFriendPoint)
                {
                    user.friendPoint -= level.needFriendPoint;
                    saveUser.Dispatch(false);
                    Loom.QueueOnMainThread(()=>
                    {
                        unlockLevelSignal.Dispatch(level.levelNO);
                    },0.4f);
                }
            }
            Cancel();
		}

        /// <summary>
        /// Passes a negative coin delta to user.HandleCoin (subNum 300 becomes -300) and forwards
        /// its result to the pitaya service with a reason built from user.maxLevelIndex + 1; e.g.
        /// maxLevelIndex 11 gives "UnlockLevel12".
        /// </summary>
        void SubtractCoin(int subNum)
        {
            pitaya.syncEcnomicLaw(user.HandleCoin(0, 0 - subNum, 0), "UnlockLevel" + (user.maxLevelIndex + 1));
        }

		/// <summary>
		/// Mirrors UnlockWithCoin for friend points.
		/// </summary>
		void UnlockWithFriendPoint()
		{
			int friendPoint = user.friendPoint;

			var level = GetUnlockConfig();
            if (level != null)
            {
                if(friendPoint >= level.needFriendPoint)
                    view.SwitchToFP();
                else
                    view.ShowOutOf(localizationService.GetText("ui_level_lock_fp_not_enough_subtitle"),localizationService.GetText("ui_level_lock_fp_not_enough_text"));
            }
		}
	}

}
