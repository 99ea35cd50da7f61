/*
 * Mediator for the heart request popup. It plays the open sound on show, and turns the send click
 * into the UI flow event "!SeadHeartRequest" with a click sound.
 */
namespace Alsanor.Hex4 {
  public class HeartRequestViewMediator : ManagedMediator<IHeartRequestView> {

    [Inject]
    public IUser user {
      get;
      set;
    }

    protected override void WireUp() {
      view.onSend += OnSend;
      view.onSelectAll += OnSelectAll;
    }

    protected override void TearDown() {
      view.onSend -= OnSend;
      view.onSelectAll -= OnSelectAll;
    }

    protected override void OnShow() {
      audioService.Play(AudioId.MenuAppearance);
      base.OnShow();
    }

    protected override void OnHide() {
      base.OnHide();
    }

    private void OnSend() {
      audioService.Play(AudioId.NeutralButton);
      managedViewEvent.Dispatch("!SeadHeartRequest");
    }

    private void OnSelectAll() {
    }
  }
}
