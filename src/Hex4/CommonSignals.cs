/*
 * Declares StrangeIoC signal types shared across the app. Each class is its own type, so listeners
 * bound to one class never hear dispatches of another, even when the payload is the same. The
 * generic arguments fix the values that Dispatch passes, in order, to every listener.
 */
using System;
using strange.extensions.signal.impl;
using Alsanor.Services.Identity;

namespace Alsanor.Hex4
{
    public class CheckToAddLifeSignal : Signal
    {
    }

    public class CheckToRefillBoostsSignal : Signal
    {
    }

    public class CheckToAddEnergySignal : Signal
    {
    }

    public class AwakeFromBackgroundSignal : Signal
    {
    }

    public class GoToBackgroundSignal : Signal
    {
    }

    public class UpdateAppUISignal : Signal
    {
    }

    public class ResolveIdentityConflictSignal : Signal<IdentityConflict>
    {
    }

    public class UpdateGameUISignal : Signal
    {
    }

    public class SocialIDLoginStatusChangedSignal : Signal<SocialIdentityService.LoginState>
    {
    }

    public class SocialIDFirstLogin: Signal
    {
    }

    public class UpdateFightAvatarSignal : Signal<int>
    {
    }

    /// <summary>
    /// DelayedExecutionSignal, SyncConfigSignal and SyncUserSignal share the float-and-Action
    /// payload but are bound and dispatched separately.
    /// </summary>
    public class DelayedExecutionSignal : Signal<float, Action>
    {
    }

    public class PaymentServiceStatusChangedSignal : Signal<PaymentService.ProductStatusUpdate>
    {
    }

    public class PurchaseFinishedSignal : Signal<PaymentService.PurchaseResult,string>
    {
    }

    public class BuyLivesSignal : Signal<bool>
    {
    }

    public class BuyEnergySignal : Signal<bool>
    {
    }

    public class BuyCoinSignal : Signal<bool>
    {
    }

    public class GetLuckyBonusSignal : Signal<bool>
    {
    }

    /// <summary>
    /// The payload is an untyped string-object pair, so a listener has to cast the object itself.
    /// </summary>
    public class CommonSignal : Signal<string, object>
    {
    }

    public class ExecuteGMCommandSignal : Signal
    {
    }

    public class HandleGiveUpSignal : Signal
    {
    }

    /// <summary>
    /// The ReturnValue argument lets a listener hand a string back to the dispatcher, since
    /// Dispatch returns nothing.
    /// </summary>
    public class LevelToObjectivesSignal : Signal<ILevel, System.Collections.Generic.IList<ObjectiveProgress>, ReturnValue<string>>
    {
    }

    public class SyncConfigSignal : Signal<float, Action>
    {
    }

    public class SyncUserSignal : Signal<float, Action>
    {
    }

    public class FBLoginOKSignal : Signal
    {
    }

    /// <summary>
    /// TrackSignal carries only an ID, while each Track*Signal below carries its own data object.
    /// </summary>
    public class TrackSignal : Signal<TrackingCallId>
    {
    }

    public class TrackFunnelSignal : Signal<int, string>
    {

    }

    public class QuitGameSignal : Signal<string>
    {

    }

    public class GatherAppTrackingDataSignal : Signal<AppTrackingData>
    {

    }

    public class TrackCurrencyTransactionSignal : Signal<TrackCurrencyTransaction.TransactionData>
    {
    }

    public class TrackGachaSignal : Signal<TrackGacha.TrackGachaData>
    {
    }

    public class TrackPuzzleSignal : Signal<TrackPuzzle.TrackPuzzleData>
    {
    }

    public class TrackBoostSignal : Signal<TrackBoosts.TrackBoostData>
    {
    }

    public class TrackMissionSignal : Signal<TrackMission.TrackMissionData>
    {
    }

    public class TrackForceUpdateSignal : Signal<TrackForceUpdate.TrackForceUpdateData>
    {
    }

    /// <summary>
    /// Same payload as TrackBoostSignal, but as a separate type it reaches only its own listeners,
    /// so dispatching one does not trigger the other.
    /// </summary>
    public class TrackBoostSignalCrossContex : Signal<TrackBoosts.TrackBoostData>
    {
    }

    public class TrackPaymentSignal : Signal<TrackPayment.TrackPaymentData>
    {
    }

    public class SetNotificationsSignal : Signal
    {
    }

    public class RedirectToUpdateSiteSignal : Signal
    {
    }

    public class AddNewLevelSignal : Signal<int>
    {
    }

    public class CloneLevelSignal : Signal<int>
    {
    }

    public class BuyExtraMovesSignal: Signal<bool>{}

    public class BuyExtraMovesOKSignal: Signal{}

    public class BuyClimberContinueSignal: Signal<bool>{}

    public class BuyClimberContinueOKSignal: Signal{}

    public class BuyBoostsSignal: Signal<int, bool>{}

    public class LuckyBonusResultSignal : Signal<Custem_Level_Item>{}
}
