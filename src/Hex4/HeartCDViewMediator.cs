/*
 * Mediator for the heart cooldown popup. It plays the open sound on show, and turns cancel and
 * friend clicks into the UI flow events "!Cancel" and "!ShowHeartFriend", each with a click sound.
 */
namespace Alsanor.Hex4 {
  public class HeartCDViewMediator : ManagedMediator<IHeartCDView> {
    [Inject]
    public IUser user {
      get;
      set;
    }

    protected override void WireUp() {
      view.onCancel += OnCancel;
      view.onFriend += OnFriend;
    }

    protected override void TearDown() {
      view.onCancel -= OnCancel;
      view.onFriend -= OnFriend;
    }

    protected override void OnShow() {
      audioService.Play(AudioId.MenuAppearance);
      base.OnShow();
    }

    protected override void OnHide() {
      base.OnHide();
    }

    private void OnCancel() {
      audioService.Play(AudioId.NeutralButton);
      managedViewEvent.Dispatch("!Cancel");
    }

    private void OnFriend() {
      audioService.Play(AudioId.NeutralButton);
      managedViewEvent.Dispatch("!ShowHeartFriend");
    }
  }
}
