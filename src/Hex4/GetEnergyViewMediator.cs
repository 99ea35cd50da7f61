/*
 * Mediator for the energy popup. It keeps a countdown to the next energy point, refreshing it on
 * updateAppUI and on frame updates while visible. It routes cancel, asking friends and buying
 * energy. Purchases go through the shared commonConfirmContext: the mediator fills it in, then
 * dispatches "!ShowCommonView". When currency is short, the confirm dialog leads to a buy-currency
 * screen whose completion handler retries the same energy purchase.
 */
using System;

namespace Alsanor.Hex4 {
  public class GetEnergyViewMediator : ManagedMediator<IGetEnergyView> {
    /// <summary>
    /// Time since the countdown was last redrawn; it accumulates only while the view is visible.
    /// </summary>
    private float _timeElapse = 0.0f;
    const float UPDATE_INTERVAL = 0.2f;

    [Inject]
    public IUser user {
      get;
      set;
    }

    [Inject]
    public FrameUpdateSignal frameUpdate {
      get;
      set;
    }

    [Inject]
    public UpdateAppUISignal updateAppUI {
      get;
      set;
    }

    [Inject]
    public IEnergy energy {
      get;
      set;
    }

    [Inject]
    public IMFS mfs {
      get;
      set;
    }

    [Inject]
    public IPricing pricing {
      get;
      set;
    }

    [Inject]
    public BuyEnergySignal buyEnergy {
      get;
      set;
    }
    [Inject]
    public ICommonConfirm commonConfirmContext {
      get;
      set;
    }
    [Inject]
    public ILevelList levelList {
      get;
      set;
    }
    [Inject]
    public IBuyCurrencyEnvironment buyCurrencyEnvironment {
      get;
      set;
    }
    [Inject]
    public IBuyEnergyEnvironment buyEnergyEnvironment {
      get;
      set;
    }

    protected override void WireUp() {
      view.onCancel += OnCancel;
      view.onAskFor += OnAskFor;
      view.onBuyEnergy += OnBuyEnergy;
      updateAppUI.AddListener(Refresh);
      frameUpdate.AddListener(OnUpdate);
    }

    protected override void TearDown() {
      view.onCancel -= OnCancel;
      view.onAskFor -= OnAskFor;
      view.onBuyEnergy -= OnBuyEnergy;
      updateAppUI.RemoveListener(Refresh);
      frameUpdate.RemoveListener(OnUpdate);
    }

    public void Refresh() {
      UpdateEnergyTimer();
    }

    /// <summary>
    /// Redraws only once more than UPDATE_INTERVAL has built up, then resets to zero and discards
    /// the overshoot. At 0.15 s per frame, the redraw happens on the second frame, after 0.30 s.
    /// </summary>
    private void OnUpdate(float deltaTime) {
      if(_viewState == UIFlow.ViewState.Visible) {
        _timeElapse += deltaTime;
        if(_timeElapse > UPDATE_INTERVAL) {
          UpdateEnergyTimer();
          _timeElapse = 0.0f;
        }
      }
    }

    /// <summary>
    /// Seconds left until the next energy point, shown as minutes:seconds with the seconds
    /// zero-padded, so 125 s shows as "2:05". Only the Minutes component is shown, so 3725 s also
    /// shows as "2:05". At full energy, or with no time left, the localized "full" text is shown.
    /// </summary>
    private void UpdateEnergyTimer() {
      int interval = user.nextEnergyAt - Alsanor.ThreadSafe.Time.EpochTime();
      TimeSpan _timeLeft = TimeSpan.FromSeconds(interval);
      if(user.energy < energy.maxEnergy && _timeLeft.TotalSeconds > 0) {
        string nextEnergyTime = _timeLeft.Minutes + ":" + (_timeLeft.Seconds >= 10 ? string.Empty : "0") + _timeLeft.Seconds;
        view.nextEnergyTimeText = nextEnergyTime;
      } else {
        view.nextEnergyTimeText = localizationService.GetText("ui_addenergy_energy_full");
      }
    }

    /// <summary>
    /// The price labels are filled from pricing.energyPackages each time the popup opens.
    /// </summary>
    protected override void OnShow() {
      audioService.Play(AudioId.MenuAppearance);
      view.Init(pricing.energyPackages);
      base.OnShow();
    }

    protected override void OnHide() {
      base.OnHide();
    }

    /// <summary>
    /// Mini levels leave through "!MiniCancel" and all other level types through "!Cancel". This
    /// handler also closes the popup after a completed purchase.
    /// </summary>
    private void OnCancel() {
      audioService.Play(AudioId.NeutralButton);
      LevelType.TypeID type = LevelType.GetLevelType(levelList.currentLevelIndex);
      if(type == LevelType.TypeID.Mini) {
        managedViewEvent.Dispatch("!MiniCancel");
      } else {
        managedViewEvent.Dispatch("!Cancel");
      }
    }

    /// <summary>
    /// Shown when there are no friends to ask. Confirming sends the flow to "!ForceShowRank".
    /// </summary>
    private void ShowCommonView() {
      commonConfirmContext.btnLabel = localizationService.GetText("MFS_nofriends_button");
      commonConfirmContext.descLabel = localizationService.GetText("MFS_nofriends_desc");
      commonConfirmContext.titleLabel = string.Empty;
      commonConfirmContext.callback = () => {
        managedViewEvent.Dispatch("!ForceShowRank");
      };
      commonConfirmContext.state = CommonConfirmState.Normal;
      managedViewEvent.Dispatch("!ShowCommonView");
    }

    /// <summary>
    /// A null or empty friend list shows the no-friends dialog instead of the friend request
    /// screen.
    /// </summary>
    private void OnAskFor() {
      audioService.Play(AudioId.NeutralButton);
      if(user.allFriends == null || user.allFriends.Count == 0) {
        ShowCommonView();
        return;
      }
      mfs.type = "ask_for_energy";
      mfs.includeUsersPlayingGame = true;
      managedViewEvent.Dispatch(_screenId + "!AskFriends");
    }

    /// <summary>
    /// energy.currentPackage is set before either branch, so the purchase command can read it. With
    /// enough currency, a yes/no dialog shows price and amount, and confirming dispatches
    /// buyEnergy, whose completion closes the popup on the main thread after 0.1 s. Otherwise the
    /// buy-currency dialog opens, and its completion calls this method again with the same index,
    /// whatever the bool result. That re-checks the balance and shows the matching dialog again.
    /// </summary>
    private void OnBuyEnergy(int index) {
      energy.currentPackage = pricing.energyPackages[index];
      if(user.currency >= energy.currentPackage.price) {
        commonConfirmContext.btnLabel = localizationService.GetText("code_yes");
        commonConfirmContext.cancleBtnLabel = localizationService.GetText("code_no");
        commonConfirmContext.descLabel = localizationService.GetText("code_buyenergy_text", energy.currentPackage.price, energy.currentPackage.amountGained);
        commonConfirmContext.titleLabel = string.Empty;
        commonConfirmContext.callback = () => {
          buyEnergyEnvironment.completeHandler = () => {
            Loom.QueueOnMainThread(OnCancel, 0.1f);
          };
          buyEnergy.Dispatch(true);
        };
        commonConfirmContext.state = CommonConfirmState.Normal;
        managedViewEvent.Dispatch("!ShowCommonView");
      } else {
        commonConfirmContext.descLabel = localizationService.GetText("code_noenough_dia");
        commonConfirmContext.icon = "hud_d_icon";
        commonConfirmContext.num = 0;
        commonConfirmContext.state = CommonConfirmState.BuyCurrency;
        commonConfirmContext.callback = delegate () {
          buyCurrencyEnvironment.completeHandler = (bool b) => {
            OnBuyEnergy(index);
          };
          managedViewEvent.Dispatch("!AddCurrency");
        };
        managedViewEvent.Dispatch("!ShowCommonView");
      }
    }
  }
}
