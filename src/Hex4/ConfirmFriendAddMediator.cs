/*
 * Mediates the add-friend confirm dialog. RefreshView copies the description and icon name from
 * the shared context into the view. Close dispatches "!Cancel". Confirm dispatches "!Confirm" and
 * then runs the context callback, and unlike the other confirm mediators it leaves the context
 * unchanged.
 */
namespace Alsanor.Hex4
{
    using UnityEngine;

    public class ConfirmFriendAddMediator : ManagedMediator<IConfirmFriendAddView>
	{
		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }

		[Inject]
		public ShowMessageSignal showMessage { get; set; }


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
			view.icon = commonConfirmContext.icon;
			view.Refresh ();
		}

		/// <summary>
		/// btn_messge is ignored here; only the description in the context changes.
		/// </summary>
		public void OnShowMessage (string btn_messge, string content)
		{
			commonConfirmContext.descLabel = content;
			view.ShowMessage ();
		}

		protected void OnClose ()
		{
			managedViewEvent.Dispatch ("!Cancel");
		}

		protected void OnConfirm ()
		{
			managedViewEvent.Dispatch ("!Confirm");
			// The callback is not cleared or reset afterwards, so it stays on the shared context.
			if (commonConfirmContext.callback != null) {
				commonConfirmContext.callback ();
			} 
		}
	}
}
