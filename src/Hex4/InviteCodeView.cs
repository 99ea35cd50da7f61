/*
 * Collects an invite code. Refresh clears the input, and both buttons are throttled by a
 * 0.4-second UI lock before raising onCancel or passing the raw input text to onInviteCode.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class InviteCodeView : WireableView, IInviteCodeView
    {
        public event Action onCancel;
        public event Action<string> onInviteCode;

		public UILabel codeLabel;
        public UIInput codeInput;

		public override void Refresh()
		{
			base.Refresh();
			codeInput.value = string.Empty;
		}

        public void OnCancel()
        {
			// If LockUI returns false, the tap is dropped, which stops a second tap within the
			// lock period.
			if (!LockUI(0.4f))
				return;

       		StartCoroutine(DelayInvoke(onCancel, 0));
        }

        public void OnInviteCode()
        {
			if (!LockUI(0.4f))
				return;

			if (onInviteCode != null)
			{
				onInviteCode(codeInput.value);
			}
		}
    }
}
