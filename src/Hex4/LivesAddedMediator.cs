/*
 * Mediator for the lives-added confirmation screen: on show it pushes three localized strings into
 * the view before calling the base OnShow, and the view's continue event plays a button sound and
 * dispatches this screen's id joined with the continue event name.
 */
namespace Alsanor.Hex4
{
	public class LivesAddedMediator : ManagedMediator<ILivesAddedView>
	{

		protected override void WireUp()
		{
			view.onContinue += Continue;
		}

		protected override void TearDown()
		{
			view.onContinue -= Continue;
		}

		protected override void OnShow()
		{
            view.titleText = localizationService.GetText("ui_livesadded_title");
            view.purchaseSuccessfulText = localizationService.GetText("ui_livesadded_purchase_successful_text");
            view.buttonContinueText = localizationService.GetText("button_continue");
            base.OnShow();
		}

		void Continue()
		{
			audioService.Play(AudioId.NeutralButton);
			managedViewEvent.Dispatch(_screenId + UI_EVENT_CONTINUE);
		}
	}
}
