/*
 * Refills the user's lives to the configured maximum for a fixed premium price. On success it
 * charges and syncs the balance, sets lives to the maximum, saves the user, refreshes the app UI
 * and tracks how many lives were actually added. The caller is then told either through a
 * "!LivesAdded" view event or through the lives environment's optional completion handler. Without
 * enough currency it opens the shop, with this command's signal as the retry handler, or routes to
 * the add-lives view.
 */
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    public class BuyLives : strange.extensions.command.impl.Command
    {
        [Inject]
        public bool startPurchaseOnOutOfCurrency { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IPricing pricing { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        [Inject]
        public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public IBuyCurrencyEnvironment buyCurrencyEnvironment { get; set; }

        [Inject]
        public IBuyLivesEnvironment buyLivesEnvironment { get; set; }

        [Inject]
        public BuyLivesSignal buyLives { get; set; }

        [Inject]
        public Pitaya.Services.IPitayaService pitaya { get; set; }


        public override void Execute()
        {
            if (user.currency >= pricing.refillLivesPrice)
            {
                // Captured before lives are overwritten, because tracking reports both this count
                // and the difference to the maximum.
                int livesBeforeBuying = user.lives;
                pitaya.syncEcnomicLaw(user.HandleCurrency(-pricing.refillLivesPrice, false), "BuyLives", null);
                user.lives = settings.maxLives;
                saveUser.Dispatch(true);
                updateAppUI.Dispatch();
                TrackBuyLive(livesBeforeBuying);

                // The flag that picks the shop path also picks how success is reported. The
                // completion handler runs only when the flag is false and a handler is set.
                if (startPurchaseOnOutOfCurrency)
                    managedViewEvent.Dispatch("!LivesAdded");
                else if (null != buyLivesEnvironment.completeHandler)
                    buyLivesEnvironment.completeHandler();
            }
            else if (startPurchaseOnOutOfCurrency)
            {
                buyCurrencyEnvironment.completeHandler = buyLives.Dispatch;
                managedViewEvent.Dispatch("!OutOfCurrency");
            }
            else
            {
                managedViewEvent.Dispatch("!AddLives");
            }
        }

        void TrackBuyLive(int livesBeforeBuying)
        {
            if (!roundStats.itemsBought.ContainsKey("lives"))
            {
                roundStats.itemsBought["lives"] = 0;
            }

            roundStats.itemsBought["lives"] += 1;

            // For example, maxLives 5 with 2 lives before buying records amountBought 3, while
            // buying at 5 lives records 0 with the full price spent.
            TrackCurrencyTransaction.TransactionData data = new TrackCurrencyTransaction.TransactionData
            {
                type = "lives",
                item = "lives",
                amountBought = settings.maxLives - livesBeforeBuying,
                amountSpent = pricing.refillLivesPrice,
                amountBeforeBuying = livesBeforeBuying,
            };
            trackCurrencyTransaction.Dispatch(data);
        }
    }
}
