/*
 * Mediates the confirm dialog for deleting a friend, working from the shared ICommonConfirm
 * context. RefreshView plays a sound and copies the description and profile sprite into the view.
 * Confirm runs the context callback before dispatching "!Confirm". Cancel clears the callback so a
 * later confirm cannot run it.
 */
namespace Alsanor.Hex4
{
    using UnityEngine;

    public class ConfirmDeleteFriendMediator : ManagedMediator<IConfirmDeleteFriendView>
	{
		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }

		[Inject]
		public ShowMessageSignal showMessage { get; set; }

        [Inject]
        public IImageCachingService imageCachingService { get; set; }

		protected override void WireUp ()
		{
			view.OnClose += OnClose;

			view.OnConfirm += OnConfirm;

			showMessage.AddListener (OnShowMessage);
		}

		protected override void TearDown ()
		{
			view.OnClose -= OnClose;
			view.OnConfirm -= OnConfirm;
			showMessage.RemoveListener (OnShowMessage);
		}

		public override void RefreshView ()
		{
			audioService.Play (AudioId.MenuAppearance, true);

			view.descStr = commonConfirmContext.descLabel;
            view.icon = commonConfirmContext.profile;
			view.Refresh ();
		}

		public void OnShowMessage (string btn_messge, string content)
		{
			commonConfirmContext.btnLabel = btn_messge;
			commonConfirmContext.descLabel = content;
			view.ShowMessage ();
		}

		protected void OnClose ()
		{
			// Clearing the callback on close means a dialog reopened without a new callback will
			// not repeat the delete action.
			commonConfirmContext.callback = null;
			managedViewEvent.Dispatch ("!Cancel");
		}

		protected void OnConfirm ()
		{
			// The callback runs before "!Confirm" is dispatched, which is the reverse of the order
			// in CommonViewMediator.
			if (commonConfirmContext.callback != null) {
				commonConfirmContext.callback ();
			} 
			managedViewEvent.Dispatch ("!Confirm");
		}
	}
}
