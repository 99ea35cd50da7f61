/*
 * Mediator for the help popup. The localized texts and the choice between the plain and energy
 * image are set once in WireUp; RefreshView pushes the texts into the labels. The popup closes on
 * its close button, and also when a Facebook login arrives while it is visible.
 */
namespace Alsanor.Hex4 {
  public class HelpMediator : ManagedMediator<IHelpView> {
    [Inject]
    public ISettings settings {
      get;
      set;
    }

    [Inject]
    public IFacebookService facebookService {
      get;
      set;
    }

    protected override void WireUp() {
      view.onClose += OnClose;
      view.titleText = localizationService.GetText("ui_help_title");
      // The caption and image switch to their energy variants when settings.useEnergySystem is on.
      view.captionText = localizationService.GetText(!settings.useEnergySystem ? "ui_help_caption" : "ui_help_caption_energy");
      view.declineText = localizationService.GetText("button_decline");
      view.ShowEnergyImage(settings.useEnergySystem);
      facebookService.onLogin += OnFacebookLogin;
    }

    public override void RefreshView() {
      view.Refresh();
    }

    protected override void TearDown() {
      facebookService.onLogin -= OnFacebookLogin;
      view.onClose -= OnClose;
    }

    private void OnClose() {
      audioService.Play(AudioId.NeutralButton);
      managedViewEvent.Dispatch("!Close");
    }

    private void OnFacebookLogin() {
      if(_viewState == UIFlow.ViewState.Visible) {
        OnClose();
      }
    }
  }
}
