/*
 * Turns the share popup's four button callbacks into events for its mediator; each callback
 * returns without raising its event when LockUI(0.4f) returns false.
 */
using System;
using Alsanor.Strange.Mediators;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Hex4{
	public class MypageShareView: WireableView, IMypageShareView
	{
		public event Action onCancel;
        public event Action onLine;
		public event Action onTwitter;
		public event Action onFacebook;

		public void OnCancel(){
			if (!LockUI(0.4f)) {
				return;
			}
			onCancel();
		}

		public void OnLine(){
			if (!LockUI(0.4f)) {
				return;
			}
			onLine();
		}

        public void OnFacebook(){
			if (!LockUI(0.4f)) {
				return;
			}
			onFacebook();
		}

		public void OnTwitter(){
			if (!LockUI(0.4f)) {
				return;
			}
			onTwitter();
		}
	}
}
