/*
 * Raises the notice screen's cancel and notice events and toggles a mail animation. Cancel is
 * gated by LockUI(0.4f) and raised from a coroutine through DelayInvoke. A notice click is ignored
 * for one second after the last accepted one. When a handler is attached, the click raises
 * onNotice, then plays the "Mail" clip forward, or backward if the last play was forward.
 */
using System;
using Alsanor.Strange.Mediators;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Hex4{
	public class NoticeView: WireableView, INoticeView
	{
		public event Action onCancel;
		public event Action onNotice;

        private bool isNotice = false;

		public void OnCancel(){
			if (!LockUI(0.4f)) {
				return;
			}
            StartCoroutine(DelayInvoke(onCancel, 0f));
		}

		bool acceptInput = true;
		public void OnNotice(){
			if(acceptInput)
				{
				acceptInput = false;
				if (onNotice != null) {
					onNotice();
					var anim = GetComponent<Animation>();
                    
					if (isNotice) {
						// Speed -1 with time set to the clip length plays it from its end back to
						// the start.
						anim["Mail"].speed = -1f;
                        anim["Mail"].time = anim["Mail"].length;
                        anim.wrapMode = WrapMode.Once;
						anim.Play("Mail");
                        isNotice = false;
					} else {
						anim["Mail"].speed = 1;
                        anim["Mail"].time = 0f;
                        anim.wrapMode = WrapMode.Once;
						anim.Play("Mail");
                        isNotice = true;
					}
				}
				Invoke("ResetInput", 1f);
			}
		}

		private void ResetInput(){
			acceptInput = true;
		}
	}
}
