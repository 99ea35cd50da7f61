/*
 * Wires the app's signals to the commands that handle them. Dispatching a signal elsewhere then
 * runs the bound command, with the signal's arguments injected into its matching properties before
 * Execute is called. For example, BuyBoosts dispatches BuyBoostsSignal with an int and a bool, and
 * these arrive as buyNum and isPurchase on the repeated BuyBoosts run. Commands can chain through
 * these bindings: HandleGiveUp dispatches HandleMatchEndSignal, which runs HandleMatchEnd. The
 * same Execute also registers one prebuilt ITutorial instance with the injector.
 */
using strange.extensions.command.impl;
using Alsanor.Strange;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public class BindAppCommands : Command
	{
		public override void Execute()
		{
			// Pooled() makes StrangeIoC reuse command instances from a pool instead of
			// constructing one per dispatch. A pooled command must therefore not depend on field
			// values left over from an earlier run; ExecuteGMCommand clears its private flags at
			// the start of Execute, which keeps reuse from carrying them over.
			commandBinder.Bind<FrameUpdateSignal>().To<OnFrameUpdate>().Pooled();
			commandBinder.Bind<AwakeFromBackgroundSignal>().To<AwakeFromBackground>().Pooled();
			commandBinder.Bind<CheckToAddLifeSignal>().To<CheckToAddLife>().Pooled();

			commandBinder.Bind<AddLifeSignal>().To<AddLife>().Pooled();

			commandBinder.Bind<SubtractLifeSignal>().To<SubtractLife>().Pooled();

			commandBinder.Bind<CheckToAddEnergySignal>().To<CheckToAddEnergy>().Pooled();
			commandBinder.Bind<CheckToRefillBoostsSignal>().To<CheckToRefillBoosts>().Pooled();
			// SyncUser and SyncConfig are bound without Pooled(), so each dispatch of their
			// signals gets a freshly constructed command.
			commandBinder.Bind<SyncUserSignal>().To<SyncUser>();
			commandBinder.Bind<SyncConfigSignal>().To<SyncConfig>();
			commandBinder.Bind<SaveUserSignal>().To<SaveUser>().Pooled();
			commandBinder.Bind<RefreshUserSignal>().To<RefreshUser>().Pooled();
			commandBinder.Bind<RefreshFromConfigSignal>().To<RefreshFromConfig>().Pooled();
			commandBinder.Bind<InitManagedViewsSignal>().To<InitManagedViews>().Pooled();
			commandBinder.Bind<ManagedViewEventSignal>().To<HandleManagedViewEvent>().Pooled();
			// MediateView, DelayedExecution and HandleMatchEnd further down are also unpooled,
			// like the two sync commands above.
			commandBinder.Bind<MediateViewSignal>().To<MediateView>();
			commandBinder.Bind<CheckLevelsForSanitySignal>().To<CheckLevelsForSanity>().Pooled();
			commandBinder.Bind<WriteLevelsToDiskSignal>().To<WriteLevelsToDisk>().Pooled();
			commandBinder.Bind<UpdateItemObjectiveSettingsSignal>().To<UpdateItemObjectiveSettings>().Pooled();
			commandBinder.Bind<AddNewLevelSignal>().To<AddNewLevel>().Pooled();
			commandBinder.Bind<CloneLevelSignal>().To<CloneLevel>().Pooled();
			commandBinder.Bind<DelayedExecutionSignal>().To<DelayedExecution>();
			commandBinder.Bind<RestartLevelSignal>().To<RestartLevel>().Pooled();
			// Giving up reaches the same match-end handling as any other result, because
			// HandleGiveUp only forwards RoundStats.Result.Lost to HandleMatchEndSignal.
			commandBinder.Bind<HandleGiveUpSignal>().To<HandleGiveUp>().Pooled();
			commandBinder.Bind<HandleMatchEndSignal>().To<HandleMatchEnd>();
			commandBinder.Bind<MissionDoneSignal>().To<MissionDone>().Pooled();
			commandBinder.Bind<CommonTutorialSignal>().To<CommonTutorial>().Pooled();
			commandBinder.Bind<LevelToObjectivesSignal>().To<LevelToObjectives>().Pooled();

			commandBinder.Bind<TrackSignal>().To<Track>().Pooled();
			commandBinder.Bind<TrackFunnelSignal>().To<TrackFunnel>().Pooled();
			// TrackCurrencyTransactionSignal carries a TrackCurrencyTransaction.TransactionData;
			// BuyBoosts fills one in for each paid boost purchase.
			commandBinder.Bind<TrackCurrencyTransactionSignal>().To<TrackCurrencyTransaction>().Pooled();
			commandBinder.Bind<TrackGachaSignal>().To<TrackGacha>().Pooled();
			commandBinder.Bind<TrackPuzzleSignal>().To<TrackPuzzle>().Pooled();
			commandBinder.Bind<TrackBoostSignal>().To<TrackBoosts>().Pooled();			
			commandBinder.Bind<TrackMissionSignal>().To<TrackMission>().Pooled();			

			commandBinder.Bind<TrackForceUpdateSignal>().To<TrackForceUpdate>().Pooled();	
			commandBinder.Bind<TrackPaymentSignal>().To<TrackPayment>().Pooled();

			commandBinder.Bind<GatherAppTrackingDataSignal>().To<GatherAppTrackingData>().Pooled();
			commandBinder.Bind<SetNotificationsSignal>().To<SetNotifications>().Pooled();
			commandBinder.Bind<RedirectToUpdateSiteSignal>().To<RedirectToUpdateSite>().Pooled();
			// PurchaseFinishedSignal and ExecuteGMCommandSignal are also bound as injectable
			// singletons in BindAppSignals, besides having commands here.
			commandBinder.Bind<PurchaseFinishedSignal>().To<HandlePurchaseFinished>().Pooled();
			commandBinder.Bind<BuyLivesSignal>().To<BuyLives>().Pooled();
			commandBinder.Bind<BuyEnergySignal>().To<BuyEnergy>().Pooled();
			commandBinder.Bind<BuyCoinSignal>().To<BuyCoin>().Pooled();

			// ExecuteGMCommand takes no signal arguments; it pulls its work from the command
			// bucket service when it runs.
			commandBinder.Bind<ExecuteGMCommandSignal>().To<ExecuteGMCommand>().Pooled();
			commandBinder.Bind<GetLuckyBonusSignal>().To<GetLuckyBonus>().Pooled();
			commandBinder.Bind<BuyExtraMovesSignal>().To<BuyExtraMoves>().Pooled();
			commandBinder.Bind<BuyClimberContinueSignal>().To<BuyClimberContinue>().Pooled();
			commandBinder.Bind<BuyBoostsSignal>().To<BuyBoosts>().Pooled();
			commandBinder.Bind<SpeedUpBoostRefillSignal>().To<SpeedUpBoostRefill>().Pooled();		
			commandBinder.Bind<UpdateGachaDataSignal>().To<UpdateGachaDataCommand>().Pooled();		

			commandBinder.Bind<ResolveIdentityConflictSignal>().To<ResolveIdentityConflict>().Pooled();		
			// To(instance) binds one object created when this command executes, so every injection
			// of ITutorial receives that same Tutorial.
			injectionBinder.Bind<ITutorial>().To(new Tutorial());
		}
	}
}
