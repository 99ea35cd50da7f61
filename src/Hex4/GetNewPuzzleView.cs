/*
 * Shows the new-picture popup: the mediator chooses which button group is active and which book
 * art appears. Clicks pass through LockUI and are forwarded as onConfirm or onCancel after
 * DelayInvoke.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4 {
    public class GetNewPuzzleView : WireableView, IGetNewPuzzleView {
        public UISprite bookCover;
		public UISprite bookBg;
        public GameObject confirmCancelBt;
        public GameObject cancelBt;

        public event Action onCancel;

        public event Action onConfirm;

        public void SetButtonType(bool oneBt) {
            cancelBt.SetActive(oneBt);
            confirmCancelBt.SetActive(!oneBt);
        }

        public void SetNewPic(int picId) {
            // Integer division groups picture ids by hundreds, e.g. 305 gives index 3, so the
            // sprites become cover_3 and book_3.
            int index = picId / 100;
            bookCover.spriteName = "cover_" + index;
            bookBg.spriteName = "book_" + index;
        }

        public override void Refresh() {

        }

        public void OnConfirm() {
            if(!LockUI(0.4f)) {
                return;
            }
            StartCoroutine(DelayInvoke(onConfirm));
        }

        public void OnCancel() {
            if(!LockUI(0.4f)) {
                return;
            }
            StartCoroutine(DelayInvoke(onCancel));
        }
    }
}
