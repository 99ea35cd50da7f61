/*
 * Buys the current energy package with the user's currency. With enough balance, it deducts the
 * price through user.HandleCurrency, passes the result to Pitaya's economy sync, adds the
 * package's energy, saves, refreshes the UI, tracks the purchase and runs any waiting one-shot
 * completion handler. When the balance is short, the injected flag chooses the branch: with the
 * flag set, a confirm view offers to buy currency and retry; without it, the "!AddEnergy" view
 * event is dispatched instead.
 */
using Pitaya;

namespace Alsanor.Hex4
{
	public class BuyEnergy : strange.extensions.command.impl.Command
	{
		public BuyEnergy()
		{}

		[Inject]
		public bool startPurchaseOnOutOfCurrency {get;set;}

		[Inject]
		public IUser user{ get; set; }
		
		[Inject]
		public IEnergy energy{ get; set; }
		
		[Inject]
		public ISettings settings{ get; set; }

		[Inject]
		public IPricing pricing{ get; set; }
		
		[Inject]
		public UpdateAppUISignal updateAppUI { get; set; }

		[Inject]
		public SaveUserSignal saveUser{ get; set; }
		
		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent {get;set;}

		[Inject]
		public IBuyCurrencyEnvironment buyCurrencyEnvironment { get; set; }

		[Inject]
		public BuyEnergySignal buyEnergy { get; set; }
		
		[Inject]
		public IBuyEnergyEnvironment buyEnergyEnvironment { get; set; }
		
		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public Pitaya.Services.IPitayaService pitaya { get; set; }
		
		public override void Execute()
		{
			if (user.currency >= energy.currentPackage.price)
			{
				// Energy before the purchase, reported to tracking as the amount held before
				// buying.
				int curEnegery = user.energy;
                // The price is passed negated so HandleCurrency subtracts it. For example, a
                // balance of 50 and a price of 20 leaves 30.
                pitaya.syncEcnomicLaw(user.HandleCurrency(-energy.currentPackage.price, false), "BuyEnergy", null);
                // Energy is added directly on the user after the currency sync call, rather than
                // through HandleCurrency.
                user.energy += energy.currentPackage.amountGained;
                saveUser.Dispatch (false);
				updateAppUI.Dispatch ();
				
				TrackBuyEnergy (energy.currentPackage.amountGained, energy.currentPackage.price, curEnegery);

				// Runs and then clears the waiting continuation, so it fires at most once per
				// arming.
				if(buyEnergyEnvironment.completeHandler != null)
				{
					buyEnergyEnvironment.completeHandler();
					buyEnergyEnvironment.completeHandler = null;
				}
			}
			else if ( startPurchaseOnOutOfCurrency )
			{
				OnBuyCurrency ();
			}
			else
			{
				managedViewEvent.Dispatch("!AddEnergy");
			}
		}
		
		/// <summary>
		/// Configures the shared confirm context with labels, an empty title, state 0 and the
		/// BuyCurrency callback, then requests the common view.
		/// </summary>
		private void OnBuyCurrency()
		{
			commonConfirmContext.btnLabel = "購入";
			commonConfirmContext.descLabel = "ダイヤが不足しております。\nダイヤを購入に行きますか？";
			commonConfirmContext.titleLabel = string.Empty;
			commonConfirmContext.callback = BuyCurrency;
			commonConfirmContext.state = 0;
			
			managedViewEvent.Dispatch ("!ShowCommonView");
		}
		
		private void BuyCurrency()
		{
			// descision callback for buy energy confirm menu
			BuyEnergySignal buyEnergySignal = buyEnergy;
			// Arms the currency environment with the energy signal's Dispatch, so whatever
			// completes a currency purchase retries this energy purchase.
			buyCurrencyEnvironment.completeHandler = buyEnergySignal.Dispatch;
		}
		
		private void TrackBuyEnergy(int amountBought, int amountSpent, int amountBeforeBuying)
		{
			// Creates the "energy" counter at 0 on the first purchase; the increment below brings
			// it to 1.
			if( !roundStats.itemsBought.ContainsKey("energy") )
			{
				roundStats.itemsBought["energy"] = 0;
			}
			
			roundStats.itemsBought["energy"]++;
			
			TrackCurrencyTransaction.TransactionData data = new TrackCurrencyTransaction.TransactionData();
			data.type = "energy";
			data.item = "energy";
			data.amountBought = amountBought;
			data.amountSpent = amountSpent;
			data.amountBeforeBuying = amountBeforeBuying;
			
			trackCurrencyTransaction.Dispatch(data);
		}
	}
}
