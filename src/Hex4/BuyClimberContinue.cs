/*
 * Spends premium currency on a climber continue. When the user can afford the configured price,
 * the balance is reduced and synced, finished climbers are cleared, a life is granted when the
 * energy system is off, the user is saved, the purchase is tracked and a success signal fires.
 * When the user cannot pay, the out-of-currency view can be opened with this command's own signal
 * set as the completion handler, so a completed currency purchase retries the continue.
 */
using Alsanor.Hex4;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public class BuyClimberContinue : Command
    {
        /// <summary>
        /// Decides what happens when currency is short: true opens the currency shop, false does
        /// nothing at all.
        /// </summary>
        [Inject]
        public bool startPurchaseOnOutOfCurrency { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        [Inject]
        public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }

		[Inject]
		public AddLifeSignal addLife { get; set; }

		[Inject]
		public ISettings settings { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public IBuyCurrencyEnvironment buyCurrencyEnvironment { get; set; }

        [Inject]
        public BuyClimberContinueSignal buyClimberContinue { get; set; }

        [Inject]
        public BuyClimberContinueOKSignal buyClimberContinueOK { get; set; }

        [Inject]
        public ClearFinishedClimbersSignal clearFinishedClimbers { get; set; }

        [Inject]
        public IBoostsConfig boostsConfig { get; set; }

        [Inject]
        public Pitaya.Services.IPitayaService pitaya { get; set; }

        public override void Execute()
        {
            int price = boostsConfig.climberContinuePrice;

            if (user.currency >= price)
            {
                // HandleCurrency gets a negative amount to deduct the price, and its result goes
                // straight to the economy sync under the "Climber" tag.
                pitaya.syncEcnomicLaw(user.HandleCurrency(-price, false), "Climber", null);
                clearFinishedClimbers.Dispatch(true);

                if (!settings.useEnergySystem)
                {
                    addLife.Dispatch();
                }

                saveUser.Dispatch(true);
                TrackBuyClimberContinue(price);
                buyClimberContinueOK.Dispatch();
            }
            else if (startPurchaseOnOutOfCurrency)
            {
                buyCurrencyEnvironment.completeHandler = buyClimberContinue.Dispatch;
                managedViewEvent.Dispatch("!OutOfCurrency");
            }
        }

        void TrackBuyClimberContinue(int price)
        {
            // The counter is created at zero on the first purchase, so the increment below never
            // reads a missing key.
            if (!roundStats.itemsBought.ContainsKey("climber_continue"))
            {
                roundStats.itemsBought["climber_continue"] = 0;
            }

            roundStats.itemsBought["climber_continue"] += 1;

            // amountBeforeBuying is fixed at zero here, unlike the lives purchase, which records
            // the prior count.
            TrackCurrencyTransaction.TransactionData data = new TrackCurrencyTransaction.TransactionData
            {
                type = "post_boost",
                item = "climber_continue",
                amountBought = 1,
                amountSpent = price,
                amountBeforeBuying = 0,
            };
            trackCurrencyTransaction.Dispatch(data);
        }
    }
}
