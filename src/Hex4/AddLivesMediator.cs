/*
 * Mediates the add-lives popup. WireUp subscribes to the view's button events and two app-wide
 * signals, and TearDown removes the same set. Refresh pushes localized text, the refill price and
 * a countdown to the next life into the view. Button presses become screen events or a buy signal.
 * While the popup is shown, the per-frame signal reruns Refresh about every 0.2 seconds so the
 * countdown ticks, gated by _isVisible, which OnShow sets and OnHide clears.
 */
using UnityEngine;
using Alsanor.ThreadSafe;
using System;

namespace Alsanor.Hex4 {

/// <summary>
/// Properties are write-only: the mediator stages values and the view reads them when it refreshes.
/// </summary>
public interface IAddLivesView : IWireableView
{
  event Action onBuyLives;
  event Action onCancel;
  event Action onAskFriends;

  bool buyLivesEnabled {set;}
  string buyLivesText {set;}
  string buttonBuyLivesText {set;}
  string refillLivesPriceText {set;}
  string askFriendsText {set;}
  string buttonAskFriendsText {set;}
  string nextLifeInText {set;}
  string nextLifeTimeText {set;}
  string titleText {set;}
}

public class AddLivesMediator : ManagedMediator<IAddLivesView> {

  /// <summary>
  /// Seconds of accumulated frame time between countdown refreshes.
  /// </summary>
  private const float UPDATE_INTERVAL = 0.2f;
  private float _timeElapse = 0f;
  private bool _isVisible;

  [Inject]
  public IUser user {get; set;}
  
  [Inject]
  public ISettings settings {get; set;}

  [Inject]
  public IPricing pricing {get; set;}

 [Inject]
 public IFacebookService facebook {get; set;}

  [Inject]
  public UpdateAppUISignal updateAppUI { get; set; }

  [Inject]
  public FrameUpdateSignal frameUpdate { get; set; }

  [Inject]
  public IBuyCurrencyEnvironment buyCurrencyEnvironment {get; set;}

    [Inject]
    public BuyLivesSignal buyLives { get; set; }

    [Inject]
    public IMFS mfs { get; set; }

    [Inject]
    public ICommonConfirm commonConfirmContext { get; set; }

  protected override void WireUp() {
    updateAppUI.AddListener(Refresh);
    frameUpdate.AddListener(OnUpdate);
    view.onCancel += Cancel;
    view.onBuyLives += BuyLives;
    view.onAskFriends += AskFriends;
  }

  protected override void TearDown() {
    // This must mirror WireUp exactly, or handlers stay attached to the shared signals.
    updateAppUI.RemoveListener(Refresh);
    frameUpdate.RemoveListener(OnUpdate);
    view.onCancel -= Cancel;
    view.onBuyLives -= BuyLives;
    view.onAskFriends -= AskFriends;
  }

    protected override void OnShow()
    {
        _isVisible = true;

        // This is evaluated once per show, not in Refresh, so the button does not re-enable while
        // the popup stays open.
        view.buyLivesEnabled = user.lives < settings.maxLives;
        Refresh();

        // Copies managedViewEvent into a local so the callback below dispatches through the
        // instance that was current at show time.
        var mve = managedViewEvent;

        // When a currency purchase completes, the popup is reopened through "!AddLives", whatever
        // the result.
        buyCurrencyEnvironment.completeHandler = (result) => {
            mve.Dispatch("!AddLives");
        };

        base.OnShow();
    }

  protected override void OnHide()
  {
    base.OnHide();
    _isVisible = false;
  }

  void OnUpdate(float deltaTime) {
    if (_isVisible) {
      // Time past the interval is dropped on reset. With 0.15 s frames the total goes 0.15, then
      // 0.30, which is over 0.2, so Refresh runs and the total returns to 0.
      _timeElapse += deltaTime;
      if (_timeElapse > UPDATE_INTERVAL) {
        Refresh();
        view.Refresh();
        _timeElapse = 0f;
      }
    }
  }

  void Refresh() {
    view.titleText = localizationService.GetText("ui_addlives_title");
    view.buyLivesText = localizationService.GetText("ui_addlives_buylives_text");
    view.buttonBuyLivesText = localizationService.GetText("button_buylives");
    view.askFriendsText = localizationService.GetText("ui_addlives_askfriends_text");
    view.buttonAskFriendsText = localizationService.GetText("button_aksfriends_lives");
    view.nextLifeInText = localizationService.GetText("ui_addlives_next_life_in_text");
    view.refillLivesPriceText = pricing.refillLivesPrice.ToString();
    // Seconds until the next life, which is negative once that moment has passed.
    int remainSec = user.nextLiveAt - Alsanor.ThreadSafe.Time.EpochTime();
    TimeSpan remainTimeSpan = TimeSpan.FromSeconds(remainSec);

    if (user.lives < settings.maxLives && remainTimeSpan.TotalSeconds >0) {
        // Formats the countdown as M:SS, so 125 s becomes 2:05. Only TimeSpan.Minutes is used, so
        // 3725 s also shows as 2:05.
        view.nextLifeTimeText = remainTimeSpan.Minutes + ":" + ((remainTimeSpan.Seconds >= 10) ? "" : "0") + remainTimeSpan.Seconds;
    }
    else {
        // Shown when lives are at maximum or the countdown has run out.
        view.nextLifeTimeText = localizationService.GetText("ui_apphud_lives_full");
    }

    view.Refresh();
  }

    void Cancel()
    {
        audioService.Play(AudioId.NeutralButton, true);
        managedViewEvent.Dispatch(_screenId + "!Cancel");
    }

    void BuyLives()
    {
        audioService.Play(AudioId.NeutralButton, true);
        buyLives.Dispatch(true);
    }


    void AskFriends() {
        // Does not contact Facebook. It fills the shared confirm context with the unavailable
        // message and the AddLife state, then opens the common view.
        commonConfirmContext.descLabel = localizationService.GetText("common_tips_facebook_unavaliable");
        commonConfirmContext.state = (int)CommonConfirmState.AddLife;
        managedViewEvent.Dispatch("!ShowCommonView");
    }
}
}
