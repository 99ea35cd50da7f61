/*
 * Turns the cancel button and the network buttons into events, passing the pressed button's
 * GameObject name as the choice.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class SNSSelectView : WireableView, ISNSSelectView
	{
		public event Action onCancel;
		public event Action<string> onSNSSelect;
        
        public override void Refresh ()
		{
			base.Refresh();
		}

		public void OnCancel ()
		{
			if (!LockUI (0.4f))
				return;
			StartCoroutine (DelayInvoke(onCancel,0f));
		}

		public void OnSNSSelect (GameObject obj)
		{
			if (!LockUI (0.4f))
				return;
			// Raised at once, unlike onCancel, and only when a handler is attached.
			if (onSNSSelect != null) {
				onSNSSelect(obj.name);
			}
		}
	}
}
