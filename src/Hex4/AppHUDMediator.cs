/*
 * Mediates the top HUD: the lives or energy countdown, coin and premium-currency counters, sale
 * markers and the settings button. It also routes HUD presses into purchase flows or screen
 * events. RefreshView snaps the displayed counters to the user's values. After that, the per-frame
 * signal animates the counters toward later changes and reruns Refresh about every 0.2 s while the
 * view is visible or in the background. Which handler the energy button gets depends on
 * settings.useEnergySystem at WireUp, and TearDown reads the same setting to remove it.
 */
using System;
using Alsanor.ThreadSafe;

namespace Alsanor.Hex4 {

public class AppHUDMediator : ManagedMediator<IAppHUDView>
{
    private const float UPDATE_INTERVAL = 0.2f;
    private float _timeElapse = 0f;
    /// <summary>
    /// The counter values currently on screen, which trail user.showCoin and user.showCurrency
    /// while animating.
    /// </summary>
    private int lastCoin = 0;
    private int lastCurrency = 0;
    /// <summary>
    /// Amount added per animation tick; 0 means no animation is running.
    /// </summary>
    private int coinStep;
    private int currencyStep;
    /// <summary>
    /// Frame counter that paces CheckCoinCurrency.
    /// </summary>
    private int checkInterval = 1;

    [Inject]
    public IUser user { get; set; }

    [Inject]
    public ISettings settings { get; set; }

    [Inject]
    public UpdateAppUISignal updateAppUI { get; set; }

    [Inject]
    public FrameUpdateSignal frameUpdate { get; set; }

    [Inject]
    public IBuyLivesEnvironment buyLivesEnvironment { get; set; }

    [Inject]
    public IBuyEnergyEnvironment buyEnergyEnvironment { get; set; }

    [Inject]
    public IBuyCoinEnvironment buyCoinEnvironment { get; set; }

    [Inject]
    public IBuyCurrencyEnvironment buyCurrencyEnvironment { get; set; }

    [Inject]
    public IEnergy energy { get; set; }

    [Inject]
    public IMFS mfs { get; set; }

    [Inject]
    public ICharacterInfoList characterInfoList { get; set; }

    [Inject]
    public IActivityConfig activity { get; set; }

    /// <summary>
    /// Purchase buttons act only while the HUD is fully visible, not while it is in the background.
    /// </summary>
    private bool _acceptsInput
    {
        get { return _viewState == UIFlow.ViewState.Visible; }
    }

    protected override void WireUp()
    {
        updateAppUI.AddListener(Refresh);

        frameUpdate.AddListener(OnUpdate);
        // TearDown relies on this setting having the same value so it removes the handler that was
        // added here.
        if (settings.useEnergySystem)
        {
            view.onAddEnergy += OnAddEnergy;
        }
        else
        {
            view.onAddEnergy += OnAddLives;
        }

        view.onAddCurrency += OnAddCurrency;
        view.onAddCoin += OnAddCoin;
        view.onInvite += OnInvite;
        view.onSetting += OnSetting;
    }

    protected override void TearDown()
    {
        updateAppUI.RemoveListener(Refresh);

        frameUpdate.RemoveListener(OnUpdate);
        if (settings.useEnergySystem)
        {
            view.onAddEnergy -= OnAddEnergy;
        }
        else
        {
            view.onAddEnergy -= OnAddLives;
        }

        view.onAddCurrency -= OnAddCurrency;
        view.onAddCoin -= OnAddCoin;
        view.onInvite -= OnInvite;
        view.onSetting -= OnSetting;
    }

    protected override void OnHide()
    {
        WireableView wv = (WireableView)_managedView.currentView;
        // Deactivates the view object. AppHUDView.Refresh reactivates it.
        wv.gameObject.SetActive(false);
        worldMapDragSignal.Dispatch();
    }

    void OnSetting()
    {
        audioService.Play(AudioId.NeutralButton, true);
        managedViewEvent.Dispatch(_screenId + "!ShowSettings");
    }

    void OnInvite()
    {
        // The shared mfs settings are filled in before the dispatch, and this invite leaves out
        // users who already play the game.
        mfs.type = "invite";
        mfs.includeUsersPlayingGame = false;
        managedViewEvent.Dispatch("!AskFriends");
    }

    public override void RefreshView()
    {
        // While a loading screen exists, the HUD is hidden and nothing else is refreshed.
        if (LoadingHandler.CurrentInstance != null)
        {
            view.HideWhenLoading();
            return;
        }

        // The settings button appears only when WorldMap is on the screen stack.
        view.ShowSetting(uiFlow.screenStack.Contains("WorldMap"));
        view.ShowAfterLoading();
        // Counters jump straight to the current values here instead of animating.
        lastCoin = user.showCoin;
        lastCurrency = user.showCurrency;
        coinStep = 0;

        view.currencyText = ((lastCurrency).ToString("n0"));
        view.coinText = ((lastCoin).ToString("n0"));
        view.SetActivity(activity);

        Refresh();
    }

    void Refresh()
    {
        view.lives = (user.lives);
        // The HUD countdown follows energy (nextEnergyAt against maxEnergy) and uses the same M:SS
        // format as the add-lives popup.
        int remainSec = user.nextEnergyAt - Alsanor.ThreadSafe.Time.EpochTime();
        TimeSpan remainTimeSpan = TimeSpan.FromSeconds(remainSec);

        if (user.energy < energy.maxEnergy && remainTimeSpan.TotalSeconds >0) {
            view.nextLiveAtText = remainTimeSpan.Minutes + ":" + ((remainTimeSpan.Seconds >= 10) ? "" : "0") + remainTimeSpan.Seconds;
        }
        else {
            view.nextLiveAtText = localizationService.GetText("ui_apphud_lives_full");
        }

        view.energy = localizationService.GetText("ui_energy_prefix", user.energy);

        view.SetUseEnergy(settings.useEnergySystem);

        view.RefreshLabel();
    }

    void OnUpdate(float deltaTime)
    {
        if (_viewState == UIFlow.ViewState.Visible || _viewState == UIFlow.ViewState.Background)
        {
            // The counter runs 5 down to 0, and the check fires on the even values 4, 2 and 0,
            // which is every other frame.
            checkInterval--;
            if (checkInterval < 0)
            {
                checkInterval = 5;
            }
            if (checkInterval % 2 == 0)
            {
                CheckCoinCurrency();
            }
            _timeElapse += deltaTime;
            if (_timeElapse > UPDATE_INTERVAL)
            {
                Refresh();
                _timeElapse = 0f;
            }
        }
    }

    void CheckCoinCurrency()
    {
        if (user.showCoin != lastCoin)
        {
            // The step is recomputed when no animation is running or when the target has moved the
            // other way. Integer division by 15 means going from 100 to 400 uses a step of 20.
            // After 14 steps the value is 380, the remaining 20 is no more than the step, and it
            // snaps to 400. A gap under 15 gives a step of 0 and snaps at once.
            if ((coinStep == 0) || (coinStep < 0 && user.showCoin > lastCoin) || (coinStep > 0 && user.showCoin < lastCoin))
            {
                coinStep = (user.showCoin - lastCoin) / 15;
            }

            if (coinStep == 0 || Math.Abs(user.showCoin - lastCoin) <= Math.Abs(coinStep))
            {
                coinStep = 0;
                lastCoin = user.showCoin;
            }
            else
            {
                lastCoin += coinStep;
            }

            view.RefreshCoin(lastCoin);
        }

        if (user.showCurrency != lastCurrency)
        {
            // Same stepping as for coins, applied to the currency counter.
            if ((currencyStep == 0) || (currencyStep < 0 && user.showCurrency > lastCurrency) || (currencyStep > 0 && user.showCurrency < lastCurrency))
            {
                currencyStep = (user.showCurrency - lastCurrency) / 15;
            }

            if (currencyStep == 0 || Math.Abs(user.showCurrency - lastCurrency) <= Math.Abs(currencyStep))
            {
                currencyStep = 0;
                lastCurrency = user.showCurrency;
            }
            else
            {
                lastCurrency += currencyStep;
            }

            view.RefreshCurrency(lastCurrency);
        }
    }

    void OnAddLives()
    {
        if (_acceptsInput)
        {
            audioService.Play(AudioId.NeutralButtonReal, true);
            // Set before the dispatch so that a completed lives purchase returns to the world map.
            buyLivesEnvironment.completeHandler = () =>
            {
                managedViewEvent.Dispatch("!ShowWorldMap");
            };
            managedViewEvent.Dispatch("!AddLives");
        }
    }

    void OnAddEnergy()
    {
        if (_acceptsInput)
        {
            // Tags the purchase that follows with a reason string.
            TrackPayment.currentReason = "lives";
            audioService.Play(AudioId.NeutralButtonReal, true);
            buyEnergyEnvironment.completeHandler = () =>
            {
                managedViewEvent.Dispatch("!ShowWorldMap");
            };
            managedViewEvent.Dispatch("!AddEnergy");
        }
    }

    void OnAddCurrency()
    {
        if (_acceptsInput)
        {
            TrackPayment.currentReason = "map";
            audioService.Play(AudioId.NeutralButtonReal, true);
            // Clearing the handler drops any callback left by another screen, such as the
            // add-lives popup's reopen handler, so this purchase runs none.
            buyCurrencyEnvironment.completeHandler = null;
            managedViewEvent.Dispatch("!AddCurrency");
        }
    }

    void OnAddCoin()
    {
        if (_acceptsInput)
        {
            TrackPayment.currentReason = "coins";
            audioService.Play(AudioId.NeutralButtonReal, true);
            buyCoinEnvironment.completeHandler = null;
            managedViewEvent.Dispatch("!AddCoin");
        }
    }
}
}
