/*
 * Sells extra moves after a round, and the first revive is free. The package (moves, price and
 * bonus boosts) is chosen by how many revives have been bought, from a discount table when the
 * activity config enables it. A successful buy charges currency only if the user has revived
 * before. It then adds the moves, grants each bundled boost, may add a life, saves, bumps the
 * round's purchase count and fades the game music back in. If the user can't pay, it either opens
 * the currency shop or asks the view layer to offer extra moves again.
 */
using System;
using Alsanor.Hex4;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public class BuyExtraMoves : Command
    {
        [Inject]
        public bool startPurchaseOnOutOfCurrency { get; set; }

        [Inject]
        public IBoostsConfig boostsConfig { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public AddMovesSignal addMoves { get; set; }

        [Inject]
        public ClearFinishedClimbersSignal clearFinishedClimbers { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        [Inject]
        public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }

        [Inject]
        public AddLifeSignal addLife { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public IBuyCurrencyEnvironment buyCurrencyEnvironment { get; set; }

        [Inject]
        public BuyExtraMovesSignal buyExtraMoves { get; set; }

        [Inject]
        public UpdateBoostsUISignal updateBoostsUI { get; set;}

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public Pitaya.Services.IPitayaService pitaya { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public BuyExtraMovesOKSignal buyExtraMovesOK { get; set; }

        [Inject]
        public IActivityConfig activityConfig { get; set; }

        public override void Execute()
        {            
            // Package tier index: one less than extraMovesBought when reviveTimes is not above it,
            // otherwise extraMovesBought itself. For example, reviveTimes 3 with extraMovesBought
            // 1 gives 1, and reviveTimes 1 with extraMovesBought 1 gives 0.
            int revenveTimesCount = user.reviveTimes <= roundStats.extraMovesBought ? roundStats.extraMovesBought - 1 : roundStats.extraMovesBought;

            // With both counters at zero the expression above gives -1, which is clamped here to
            // the first tier.
            revenveTimesCount = Math.Max(0, revenveTimesCount);

            PostGamePackage package = null;
            if (activityConfig.discountRevive)
            {
                package = boostsConfig.GetDiscountPackage(revenveTimesCount);
            }
            else
            {
                package = boostsConfig.GetPackage(revenveTimesCount);
            }

            // A user who has never revived passes this check whatever the balance, because that
            // first revive is not charged.
            if (user.currency >= package.price || user.reviveTimes == 0)
            {
                if (user.reviveTimes > 0)
                {
                    pitaya.syncEcnomicLaw(user.HandleCurrency(-package.price, false), "ExtraMoves", null);
                    TrackBuyMoves(package);
                }

                user.reviveTimes += 1;
                addMoves.Dispatch(package.moves);
                clearFinishedClimbers.Dispatch(false);

                foreach (BoostType boost in package.boosts)
                {
                    // Each boost type in the package raises that boost's stored amount by one and
                    // refreshes its UI. A type listed twice is granted once per entry.
                    user.boosts[boost].amount += 1;
                    updateBoostsUI.Dispatch(boost);
                }

                if (!settings.useEnergySystem)
                {
                    addLife.Dispatch();
                }

                saveUser.Dispatch(true);
                // Feeds the tier calculation on the next call, so repeated purchases move through
                // the package list.
                roundStats.extraMovesBought += 1;

                buyExtraMovesOK.Dispatch();
                audioService.FadeIn(MusicStreamId.Game, 0f);
            }
            else if (startPurchaseOnOutOfCurrency)
            {
                // A no-op completion handler. Unlike the climber continue and lives purchases, a
                // completed currency purchase does not retry this command.
                buyCurrencyEnvironment.completeHandler = success => { };
                managedViewEvent.Dispatch("!OutOfCurrency");
            }
            else
            {
                // Reached when currency is short and the shop is not to be opened.
                managedViewEvent.Dispatch("!AskForExtraMoves");
            }
        }

        void TrackBuyMoves(PostGamePackage package)
        {
            if (!roundStats.itemsBought.ContainsKey("extra_moves"))
            {
                roundStats.itemsBought["extra_moves"] = 0;
            }

            roundStats.itemsBought["extra_moves"] += 1;

            TrackCurrencyTransaction.TransactionData data = new TrackCurrencyTransaction.TransactionData
            {
                type = "post_boost",
                item = "extra_moves",
                amountBought = package.moves,
                amountSpent = package.price,
                amountBeforeBuying = 0,
            };
            trackCurrencyTransaction.Dispatch(data);
        }
    }
}
