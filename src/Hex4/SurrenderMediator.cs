/*
 * Fills the surrender popup with localized texts when it is shown. The title receives the 1-based
 * level number. Retry plays the button sound and dispatches RestartLevelSignal with this screen's
 * id. Quit plays the same sound and dispatches the screen id followed by "!Quit" as a managed view
 * event.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class SurrenderMediator : ManagedMediator<ISurrenderView>
    {
        [Inject]
        public RestartLevelSignal restartLevel { get; set; }

        [Inject]
        public ILevelList levelList { get; set; }

        protected override void WireUp()
        {
            view.onRetry += RestartLevel;
            view.onQuit += Quit;
        }

        protected override void OnShow()
        {
            // currentLevelIndex is zero-based, so index 0 is shown as level 1.
            view.titleText = localizationService.GetText("ui_surrender_title", levelList.currentLevelIndex + 1);
            view.bubbleText = localizationService.GetText("ui_surrender_bubble");
            view.mainText = localizationService.GetText("ui_surrender_text");
            view.buttonText = localizationService.GetText("button_retry");
            base.OnShow();
        }

        protected override void TearDown()
        {
            view.onRetry -= RestartLevel;
            view.onQuit -= Quit;
        }

        private void Quit()
        {
            audioService.Play(AudioId.NeutralButton, true);
            managedViewEvent.Dispatch(_screenId + "!Quit");
        }

        private void RestartLevel()
        {
            audioService.Play(AudioId.NeutralButton, true);
            // The screen id tells the restart handling which screen requested the restart.
            restartLevel.Dispatch(_screenId);
        }
    }
}
