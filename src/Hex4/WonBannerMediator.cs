/*
 * Connects the won-banner view to signals. RefreshView fades the game music, plays the banner and
 * fireworks sounds, sets the localized title and shows the view. When the view reports continue,
 * it dispatches a screen event and schedules the last-hurrah signal.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
    public class WonBannerMediator : ManagedMediator<IWonBannerView>
    {
        bool _shouldContinue;

        [Inject]
        public FrameUpdateSignal frameUpdateSignal { get; set; }
        [Inject]
        public StartLastHurrahSignal startLastHurrah { get; set; }
        [Inject]
        public DelayedExecutionSignal delayedExecution { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        /// <summary>
        /// This subscription is paired with the unsubscribe in TearDown.
        /// </summary>
        protected override void WireUp ()
        {
            this.view.onContinue += OnContinue;
        }

        protected override void TearDown ()
        {
            this.view.onContinue -= OnContinue;
        }

        public override void RefreshView ()
        {
            audioService.FadeOut (MusicStreamId.Game);
            audioService.Play(AudioId.ShowLevelCompletedBar, true);
            audioService.Play(AudioId.Fireworks, false);

            view.titleText = this.localizationService.GetText ("ui_wonbanner_title");
            view.Refresh();
        }

        void OnFrameUpdate(float deltaTime)
        {
            if (_shouldContinue && uiFlow.autoTransitionsEnabled)
            {
                _shouldContinue = false;
            }
        }

        void OnContinue()
        {
            // The event name is the screen id followed by "!Continue".
            this.managedViewEvent.Dispatch(this._screenId+"!Continue");
            // The last hurrah starts after half the configured visible time, e.g. 1 s for a
            // duration of 2.
            this.delayedExecution.Dispatch(this.settings.wonBannerVisibleDuration * 0.5f, this.startLastHurrah.Dispatch);
        }
    }
}
