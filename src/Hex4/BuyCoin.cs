/*
 * Buys the current coin package with the user's currency. When the balance covers the price, it
 * applies the exchange through user.HandleCoin, passes that result to Pitaya's economy sync, saves
 * and refreshes the UI, and records the purchase. It then runs any one-shot completion handler
 * waiting in the coin environment. When the balance is short, it does nothing.
 */
using Pitaya;

namespace Alsanor.Hex4
{
	public class BuyCoin : strange.extensions.command.impl.Command
	{
		public BuyCoin()
		{}

		[Inject]
		public bool startPurchaseOnOutOfCurrency {get;set;}

		[Inject]
		public IUser user{ get; set; }

		[Inject]
		public ICoin Coin{ get; set; }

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
		public BuyCoinSignal buyCoin { get; set; }
		
		[Inject]
		public IBuyCoinEnvironment buyCoinEnvironment { get; set; }

		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public Pitaya.Services.IPitayaService pitaya { get; set; }
		
		public override void Execute()
		{
			CoinPackage package = Coin.currentPackage;
			// Equality passes: a balance exactly equal to the price can buy.
			if (user.currency >= package.price)
			{
				// Captured before HandleCoin so tracking reports the coin count held before the
				// purchase.
				var oldAmnt = user.coin;
                pitaya.syncEcnomicLaw(user.HandleCoin(package.price, package.amountGained, package.subGained), "BuyCoin", null);
                saveUser.Dispatch (false);
				updateAppUI.Dispatch ();
				
				TrackBuyCoin (Coin.currentPackage.amountGained, Coin.currentPackage.price, oldAmnt);

				// The handler is cleared after it runs, so a waiting continuation fires at most
				// once.
				if(buyCoinEnvironment.completeHandler != null)
				{
					buyCoinEnvironment.completeHandler();
					buyCoinEnvironment.completeHandler = null;
				}
			}
			else if ( startPurchaseOnOutOfCurrency )
			{
			}
		}
		
		/// <summary>
		/// Fills the shared confirm context with its labels, an empty title, state 0 and the
		/// BuyCurrency callback, then asks the view layer to show the common view.
		/// </summary>
		private void OnBuyCurrency()
		{
			commonConfirmContext.btnLabel = "購入";
			commonConfirmContext.descLabel = "ダイヤが不足しております。\nダイヤを購入に行きますか？";
			commonConfirmContext.titleLabel = string.Empty;
			commonConfirmContext.callback = this.BuyCurrency;
			commonConfirmContext.state = 0;
			
			this.managedViewEvent.Dispatch ("!ShowCommonView");
		}
		
		private void BuyCurrency()
		{
			// descision callback for buy coin confirm menu
			BuyCoinSignal buyCoinSignal = buyCoin;
			// Stores the coin signal's Dispatch as the currency environment's completion handler,
			// so whatever invokes that handler retries the coin purchase.
			buyCurrencyEnvironment.completeHandler = buyCoinSignal.Dispatch;
		}
		
		private void TrackBuyCoin(int amountBought, int amountSpent, int amountBeforeBuying)
		{
			// The first purchase creates the "coin" counter at 0; the increment below then makes
			// it 1, and a second purchase makes it 2.
			if( !roundStats.itemsBought.ContainsKey("coin") )
			{
				roundStats.itemsBought["coin"] = 0;
			}
			
			roundStats.itemsBought["coin"]++;
			
			TrackCurrencyTransaction.TransactionData data = new TrackCurrencyTransaction.TransactionData();
			data.type = "coin";
			data.item = "coin";
			data.amountBought = amountBought;
			data.amountSpent = amountSpent;
			data.amountBeforeBuying = amountBeforeBuying;
			
			trackCurrencyTransaction.Dispatch(data);
		}
	}
}
