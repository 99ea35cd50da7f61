/*
 * Credits premium currency after a store purchase reports success. The product id is mapped to a
 * currency package, whose amount is added and synced; then the user is saved and the app UI
 * refreshed. Other purchase results are ignored.
 */
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    public class HandlePurchaseFinished : strange.extensions.command.impl.Command
    {
        [Inject]
        public IConfigService configService { get; set; }

        [Inject]
        public PaymentService.PurchaseResult result { get; set; }

        [Inject]
        public string productId { get; set; }

        [Inject]
        public IPricing pricing { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public Pitaya.Services.IPitayaService pitaya { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        public override void Execute()
        {
            if (result == PaymentService.PurchaseResult.Success) {
                CurrencyPackage package = pricing.GetPackage(productId);
                // A package marked onlyFirst turns off the first-purchase discount for later
                // purchases.
                if (package != null && package.onlyFirst)
                {
                    user.isFirstCurrencyDiscount = false;
                }

                // Currency is credited only when this assertion passes. An unknown product id is
                // logged, and the completion log below still runs.
                if (Log.Assert(package != null, "Could not find currency package for id = " + productId, string.Empty))
                {
                    pitaya.syncEcnomicLaw(user.HandleCurrency(package.amountGained, true), "BuyRuby", null);
                    saveUser.Dispatch (false);
                    updateAppUI.Dispatch ();
                }
                Log.Info ("PURCHASE COMPLETE " + productId);
            }
        }
    }
}
