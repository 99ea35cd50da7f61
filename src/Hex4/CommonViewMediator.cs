/*
 * Connects the common confirm dialog to the shared ICommonConfirm context. OnShow copies the
 * context fields into the view before base.OnShow. The view's close and confirm events run the
 * context callbacks and dispatch "!Cancel" or "!Confirm". WireUp and TearDown add and remove the
 * same three handlers, so they must stay paired.
 */
namespace Alsanor.Hex4
{
    using UnityEngine;
	public class CommonViewMediator : ManagedMediator<ICommonView>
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

		protected override void OnShow ()
		{
			// The view properties are set before base.OnShow, so they are in place by the time the
			// view is refreshed.
			audioService.Play (AudioId.MenuAppearance, true);
			view.confirmStr = commonConfirmContext.btnLabel;
			view.cancelStr = commonConfirmContext.cancleBtnLabel;
			view.descStr = commonConfirmContext.descLabel;
			view.titleStr = commonConfirmContext.titleLabel;
			view.iconStr = commonConfirmContext.icon;
			view.num = commonConfirmContext.num;
			view.state = commonConfirmContext.state;
			base.OnShow ();
		}

		public override void RefreshView ()
		{
			view.Refresh ();
		}

		/// <summary>
		/// Changes only the context's button and description text. The view's ShowMessage has an
		/// empty body, so the text appears only on the next refresh.
		/// </summary>
		public void OnShowMessage (string btn_messge, string content)
		{
			commonConfirmContext.btnLabel = btn_messge;
			commonConfirmContext.descLabel = content;
			view.ShowMessage ();
		}

		protected void OnClose ()
		{
			if (commonConfirmContext.cancleCallBack != null) {
				commonConfirmContext.cancleCallBack ();
			}
			// The context is reset on every cancel, whether or not a cancel callback was set.
			commonConfirmContext.Reset ();
			managedViewEvent.Dispatch ("!Cancel");
		}

		protected void OnConfirm ()
		{
			// "!Confirm" is dispatched before the callback runs. The context is reset only when a
			// callback exists, so with no callback its fields stay until the next reset.
			managedViewEvent.Dispatch ("!Confirm");
			if (commonConfirmContext.callback != null) {
				commonConfirmContext.callback ();
				commonConfirmContext.Reset ();
			} 
		}
	}
}
