/*
 * Button handlers for the sign-in prompt: each click goes ahead only if LockUI(0.5f) returns true,
 * so a repeat click during the lock does nothing. It then raises its event through DelayInvoke
 * with zero delay.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class LoginTipView : WireableView, ILoginTipView
	{
        public UILabel detail;
        public UILabel titleLabel;

		public event Action onClose;
		public event Action onConfirm;

		void Start()
        {

		}

		public void CloseClicked()
		{
			if(!LockUI(0.5f))
				return;
			if (onClose != null)
			{
				StartCoroutine(DelayInvoke(onClose, 0f));
			}
		}

		public void ConfirmClicked()
		{
			if(!LockUI(0.5f))
				return;
			if (onConfirm != null)
			{
				StartCoroutine(DelayInvoke(onConfirm, 0f));
			}
		}

		public override void Refresh()
		{
		}

		public void SetInfo(string desc)
		{
			detail.text = desc;
		}

	}
}
