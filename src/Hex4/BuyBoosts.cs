/*
 * Grants boosts of the type held in IBoostPurchase, either as a paid purchase or, when isPurchase
 * is false, for free. A paid purchase spends currency through user.HandleCurrency, reports it to
 * the Pitaya service and to two tracking signals, and then adds the boosts. After adding boosts,
 * both paid and free grants save the user and call the boost environment's completeHandler. When
 * the user cannot afford the purchase, the command instead arms the currency environment's
 * completeHandler to dispatch BuyBoostsSignal again, then opens the out-of-currency view through a
 * managed view event.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class BuyBoosts : Command
	{
		[Inject]
		public int buyNum{ get; set; }

		[Inject]
		public bool isPurchase{ get; set; }

		[Inject]
		public IUser user{ get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent{ get; set; }

		[Inject]
		public IBuyCurrencyEnvironment buyCurrencyEnvironment{ get; set; }

		[Inject]
		public BuyBoostsSignal buyBoosts{ get; set; }

		[Inject]
		public IBoostPurchase boostPurchase{ get; set; }

		[Inject]
		public DelayedExecutionSignal delayedExecution{ get; set; }

		[Inject]
		public IBuyBoostsEnvironment buyBoostsEnvironment{ get; set; }

		[Inject]
		public IRoundStats roundStats{ get; set; }

		[Inject]
		public TrackCurrencyTransactionSignal trackCurrencyTransaction{ get; set; }

		[Inject]
		public ITrackingService trackingService{ get; set; }

		[Inject]
		public SaveUserSignal saveUser{ get; set; }

		[Inject]
		public Pitaya.Services.IPitayaService pitaya{ get; set; }

		[Inject]
		public TrackBoostSignalCrossContex trackBoostSignal{ get; set; }

		[Inject]
		public ILevelList levelList{ get; set; }

		public override void Execute()
		{
			var type = boostPurchase.type;
			var skill = boostPurchase.skill;

			var price = 0;
			var purchaseAmount = 0;

			// Only a buyNum of exactly 3 uses the three-pack price. Any other value, such as 2,
			// charges cost_1 and grants one boost. A free grant leaves price at 0 and adds buyNum
			// unchanged.
			if (isPurchase) {
				if (buyNum == 3) {
					price = skill.cost_3;
					purchaseAmount = 3;
				} else {
					price = skill.cost_1;
					purchaseAmount = 1;
				}
			} else {
				purchaseAmount = buyNum;
			}
				
			// Free grants skip the currency check. Paid ones need currency at least equal to
			// price; for example, 50 currency against a cost of 50 succeeds.
			if (user.currency >= price || !isPurchase) {
				//store number of boosts only for tracking purposes
				var boostData = user.boosts [type];
				int boostsBeforeBuying = boostData.amount;

				if (isPurchase) {
					// The second argument tags the transaction with level and skill; for example,
					// level index 12 and skill id 7 give "OnLv12:7".
					pitaya.syncEcnomicLaw (user.HandleCurrency (-price), "OnLv" + levelList.currentLevelIndex + ":" + skill.id);	
					TrackBuyBoosts (boostsBeforeBuying, type, purchaseAmount, price);
					TrackBoosts.TrackBoostData data = new TrackBoosts.TrackBoostData () {
						action_made = "buy",
						boost_name = type.ToString (),
						price = price,
						currency_type = "diamonds"
					};

					trackBoostSignal.Dispatch(data);
				}

				boostData.amount += purchaseAmount;
				// amountPurchased grows only when the tracking service marks the player as a
				// buyer. extraBoostBought counts one per call, however many boosts were added.
				boostData.amountPurchased += (trackingService.playerIsBuyer) ? purchaseAmount : 0;
				roundStats.extraBoostBought += 1;
				saveUser.Dispatch (true);

				var completeFunction  = buyBoostsEnvironment.completeHandler;
				if (completeFunction != null ) completeFunction();

			} else {
				BuyBoostsSignal boostSignal = buyBoosts;
				// Whatever bool the currency flow passes to this handler becomes isPurchase on the
				// repeated BuyBoosts run, which uses the same buyNum.
				buyCurrencyEnvironment.completeHandler = delegate(bool b) {
					boostSignal.Dispatch (buyNum, b);
				};
				managedViewEvent.Dispatch ("!OutOfCurrency");
			}
		}

		/// <summary>
		/// boostsBeforeBuying is read before the amount is raised, so the tracked count is the
		/// pre-purchase one.
		/// </summary>
		private void TrackBuyBoosts(int boostsBeforeBuying, BoostType type, int amount, int price)
		{
			TrackCurrencyTransaction.TransactionData data = new TrackCurrencyTransaction.TransactionData {
				type = "ig_boost",
				item = type.ToString ().ToLower (),
				amountBought = amount,
				amountSpent = price,
				amountBeforeBuying = boostsBeforeBuying
			};

			trackCurrencyTransaction.Dispatch (data);
		}
	}
}
