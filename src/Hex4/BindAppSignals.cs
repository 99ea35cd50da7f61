/*
 * Registers signals that classes inject and dispatch directly. Each is bound as a singleton, so a
 * dispatcher and its listeners hold the same signal object whichever classes inject it.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class BindAppSignals : Command
	{
		public override void Execute()
		{
			BindSignal<UpdateAppUISignal>();
			BindSignal<CommonSignal>();
			// ExecuteGMCommandSignal and PurchaseFinishedSignal also have command bindings in
			// BindAppCommands.
			BindSignal<ExecuteGMCommandSignal>();
			BindSignal<GoToBackgroundSignal>();
			BindSignal<PaymentServiceStatusChangedSignal>();
			BindSignal<PurchaseFinishedSignal>();
			BindSignal<LuckyBonusResultSignal>();
			BindSignal<ResumeMypageDragSignal>();
			BindSignal<ShowMypageRecipeAniSignal>();
			BindSignal<UpdateInviteFriendDataSignal>();
			BindSignal<UpdateMailSignal>();
			BindSignal<BuyExtraMovesOKSignal>();
			BindSignal<BuyClimberContinueOKSignal>();
			BindSignal<GetNewAvatarSignal>();
			BindSignal<UpdateAvatarProfileSignal>();
			BindSignal<RefreshGachaTipSignal>();
			BindSignal<ServerCommunicationErrorSignal>();
			BindSignal<ServerCommunicationSignal>();
			BindSignal<PlayStorySignal>();
			BindSignal<SocialIDLoginStatusChangedSignal>();
			BindSignal<SocialIDFirstLogin>();
			BindSignal<UpdateFightAvatarSignal>();
			BindSignal<UnlockLevelSignal>();
			BindSignal<ShowWaitNetworkSignal>();
			BindSignal<SaveLevelSettingsSignal>();
		}

		/// <summary>
		/// Binds the signal type to itself; the single shared instance is what lets a listener
		/// added in one class hear a Dispatch from another.
		/// </summary>
		private strange.extensions.injector.api.IInjectionBinding BindSignal<T>()
		{
			return injectionBinder.Bind<T>().ToSingleton();
		}
	}
}
