/*
 * Mediates the update prompt: WireUp fills the view's three texts from localization and subscribes
 * Update, which plays a button sound and dispatches the redirect signal; TearDown removes that
 * subscription.
 */
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class UpdateMediator : ManagedMediator<IUpdateView>
    {
        [Inject]
        public RedirectToUpdateSiteSignal redirectToUpdateSite { get; set; }

        protected override void WireUp()
        {
            view.onUpdate += Update;

            view.titleText = localizationService.GetText("ui_update_title");
            view.updateText = localizationService.GetText("ui_update_update");
            view.captionText = localizationService.GetText("ui_update_caption");
        }

        protected override void TearDown()
        {
            view.onUpdate -= Update;
        }

        void Update()
        {
            audioService.Play(AudioId.NeutralButton, true);
            // The signal takes no arguments.
            redirectToUpdateSite.Dispatch();
        }
    }
}
