/*
 * Runs the energy screen. WireUp subscribes to app UI updates, frame updates and the view's close,
 * ask-friends and buy events, and TearDown removes the same set. RefreshView passes both package
 * lists and the activity's discount flag to the view. Buying configures the shared
 * commonConfirmContext and then dispatches the event that shows the dialog. When currency is
 * short, the dialog leads to the currency shop and registers a completion handler that retries the
 * same purchase.
 */
using System;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class AddEnergyMediator : ManagedMediator<IAddEnergyView>
    {
        private const float UPDATE_INTERVAL = 0.2f;
        /// <summary>
        /// Accumulates frame time between timer updates and is reset to 0 after each update.
        /// </summary>
        private float _timeElapse = 0f;

        public AddEnergyMediator()
        {
        }

        #region Context references

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IPricing pricing { get; set; }

        [Inject]
        public IFacebookService facebook { get; set; }

        #region Signals
        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        [Inject]
        public FrameUpdateSignal frameUpdate { get; set; }
        #endregion

        [Inject]
        public IBuyCurrencyEnvironment buyCurrencyEnvironment{ get; set; }

        [Inject]
        public BuyEnergySignal buyEnergy { get; set; }

        [Inject]
        public IMFS mfs { get; set; }

        [Inject]
        public IEnergy energy { get; set; }

		[Inject]
		public ICommonConfirm commonConfirmContext{ get; set; }

        [Inject] public IActivityConfig activity { get; set; }

        /// <summary>
        /// Copied from the activity config on each RefreshView, so BuyEnergy picks from the same
        /// list the view displays.
        /// </summary>
        private bool isDiscountCoin;

        #endregion

        #region Mediator
        protected override void WireUp()
        {
            this.updateAppUI.AddListener(this.RefreshView);
            this.frameUpdate.AddListener(this.OnUpdate);

            view.onClose += this.Close;
            view.onAskFriends += this.AskFriends;
            view.onBuyEnergy += this.BuyEnergy;
        }

        protected override void TearDown()
        {
            this.updateAppUI.RemoveListener(this.RefreshView);
            this.frameUpdate.RemoveListener(this.OnUpdate);

            view.onClose -= this.Close;
            view.onAskFriends -= this.AskFriends;
            view.onBuyEnergy -= this.BuyEnergy;
        }

        /// <summary>
        /// The chosen package is stored on the shared energy object before the dialog opens, so it
        /// is already in place when the confirm callback dispatches the buy signal.
        /// </summary>
        private void BuyEnergy(int index)
        {
            if (isDiscountCoin)
            {
                energy.currentPackage = pricing.discountEnergyPackages[index];
            }
            else
            {
            energy.currentPackage = pricing.energyPackages[index];
            }

            // Uses >=, so a balance exactly equal to the price is enough.
            if( user.currency >= energy.currentPackage.price){
				commonConfirmContext.btnLabel = localizationService.GetText ("code_yes");
				commonConfirmContext.cancleBtnLabel = localizationService.GetText ("code_no");
				commonConfirmContext.descLabel = localizationService.GetText ("code_buyenergy_text", energy.currentPackage.price, energy.currentPackage.amountGained);
				commonConfirmContext.titleLabel = string.Empty;
				commonConfirmContext.callback = () =>
				{
					buyEnergy.Dispatch(true);
				};
				commonConfirmContext.state = 0;
				managedViewEvent.Dispatch ("!ShowCommonView");
			} else {
				commonConfirmContext.descLabel = localizationService.GetText ("code_noenough_dia");
				commonConfirmContext.icon = "hud_d_icon";
				commonConfirmContext.num = 0;
				commonConfirmContext.state = 2;
				// When confirmed, this callback registers a completion handler that calls
				// BuyEnergy again with the same index and then opens the currency shop, so the
				// affordability check runs again after the shop completes.
				commonConfirmContext.callback = delegate() {
					buyCurrencyEnvironment.completeHandler = (bool a) => {
						BuyEnergy(index);
					};

					managedViewEvent.Dispatch("!AddCurrency");
				};
				managedViewEvent.Dispatch ("!ShowCommonView");
			}
        }
        #endregion

        #region UI
        /// <summary>
        /// The view rebuilds its rows only when the discount flag differs from its last call, so
        /// repeated refreshes mostly update just the title and timer.
        /// </summary>
        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_addenergy_title");

            isDiscountCoin = activity.discountEnergy;

            view.UpdateEnergyPackages(pricing.energyPackages, pricing.discountEnergyPackages, settings.facebookRequestEnergyAmout, settings.energyAutoRefillAmount, localizationService, activity.discountEnergy);

            this.UpdateEnergyTimer();
        }
        #endregion

        #region UI Listener
        /// <summary>
        /// Counts time only while the view is visible. With 0.15 per frame, the total goes 0.15 and
        /// then 0.30, so the timer updates on the second frame.
        /// </summary>
        private void OnUpdate(float deltaTime)
        {
            if (_viewState == UIFlow.ViewState.Visible)
            {
                _timeElapse = _timeElapse + deltaTime;
                if (_timeElapse > UPDATE_INTERVAL)
                {
                    this.UpdateEnergyTimer();
                    _timeElapse = 0;
                }
            }
        }

        /// <summary>
        /// Seconds left are user.nextEnergyAt minus the current epoch time; a negative value means
        /// the moment has already passed.
        /// </summary>
        private void UpdateEnergyTimer()
        {
            int remainingUntilFull = (user.nextEnergyAt - Alsanor.ThreadSafe.Time.EpochTime());
            TimeSpan span = TimeSpan.FromSeconds(remainingUntilFull);
            if (user.energy < energy.maxEnergy && span.TotalSeconds > 0)
            {
            }
        }

        private void Close()
        {
            audioService.Play(AudioId.NeutralButton);
            managedViewEvent.Dispatch(_screenId + "!Close");
        }

        /// <summary>
        /// Sets up the no-friends dialog, whose button dispatches ForceShowRank.
        /// </summary>
        private void ShowCommonView(){
			commonConfirmContext.btnLabel = localizationService.GetText ("MFS_nofriends_button");
			commonConfirmContext.titleLabel = string.Empty;
			commonConfirmContext.descLabel = localizationService.GetText ("MFS_nofriends_desc");
			commonConfirmContext.callback = () => {
				managedViewEvent.Dispatch("!ForceShowRank");
			};
			commonConfirmContext.state = 0;
			managedViewEvent.Dispatch ("!ShowCommonView");
		}

        /// <summary>
        /// A null or empty friend list shows the no-friends dialog; otherwise the friend-request
        /// type and filter are set on mfs before the screen event is dispatched.
        /// </summary>
        private void AskFriends()
        {
            audioService.Play(AudioId.NeutralButton);
            if (user.allFriends == null || user.allFriends.Count == 0)
            {
                //show no friends confirm
				ShowCommonView();
            }
            else
            {
                //ask friends for energy
				mfs.type = "ask_for_energy";
                mfs.includeUsersPlayingGame = true;
                managedViewEvent.Dispatch(_screenId + "!AskFriends");
            }

        }
        #endregion
    }
}
