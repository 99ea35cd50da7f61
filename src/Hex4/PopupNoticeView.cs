/*
 * Shows queued notices one at a time, each with a title, text, an optional image and either a link
 * button or a plain button, plus a per-notice "don't show" toggle. SetNoticeList fills the queue
 * and loads the first notice. Each close click writes the toggle into noticeList.skipList, then
 * either animates to the next queued notice or, with none left, saves the skip list to PlayerPrefs
 * and raises onClose. Images load asynchronously, and RepositionDetail lays out the text once an
 * image is known.
 */
using System.Collections;

using UnityEngine;
using System;
using System.Collections.Generic;
using Pitaya.Services;
using System.Text;

namespace Alsanor.Hex4 {
    public class PopupNoticeView : WireableView, IPopupNoticeView {
        const string ANIMATION_STATE_TRIGGER_HIDE = "Hide";
        const string ANIMATION_STATE_TRIGGER_SHOW = "Show";

        public UITexture noticeTexture;
        public UILabel detail;
        public UILabel title;
        public UILabel skipLabel;
        public GameObject noticeNode;
        public Transform on;
        public Transform off;
        public GameObject urlBtNode;
        public GameObject normalBtNode;
        public GameObject dragView;

        public event Action onClose;

        public event Action<string> onNoticeJump;

        bool _isSkip = false;
        /// <summary>
        /// Setting the flag also swaps the on and off toggle graphics, so the display always
        /// matches the value.
        /// </summary>
        private bool isSkip {
            get {
                return _isSkip;
            }
            set {
                this._isSkip = value;
                on.gameObject.SetActive(value);
                off.gameObject.SetActive(!value);
            }
        }

        GameObject currentNode;
        Queue<INotice> noticeQueue = new Queue<INotice>();
        INoticeList noticeList;
        IPitayaService pitayaService;

        INotice currNotice;
        float baseY;
        /// <summary>
        /// Set once the skip list is edited during this session, so SaveSkipList writes PlayerPrefs
        /// only when something changed.
        /// </summary>
        bool skipChanged = false;

        void Awake() {
            // The texture's starting height is kept as the anchor from which RepositionDetail
            // measures the text position.
            baseY = noticeTexture.transform.localPosition.y;
        }

        void Start() {          
            currentNode = noticeNode;
            TriggerAnimation(noticeNode, ANIMATION_STATE_TRIGGER_SHOW);
            this.ResetState(noticeNode);
        }

        public void CloseClicked() {
            if (!LockUI()) {
                return;
            }
            // Brings the skip list in line with the toggle for the notice being closed: the id is
            // added when checked and absent and removed when unchecked and present, so no
            // duplicate is added.
            if(currNotice != null) {
                if(isSkip && !noticeList.skipList.Contains(currNotice.id)) {
                    skipChanged = true;
                    noticeList.skipList.Add(currNotice.id);
                } else if(!isSkip && noticeList.skipList.Contains(currNotice.id)) {
                    skipChanged = true;
                    noticeList.skipList.Remove(currNotice.id);
                }
            }
            // SwitchTo with the same node plays hide and then show on the one panel, loading the
            // next notice in between.
            if(noticeQueue.Count > 0) {
                SwitchTo(noticeNode);
            }else {
                // Saving happens only inside this branch, so the skip list is written only when a
                // close listener exists.
                if (onClose != null) {
                    SaveSkipList();
                    StartCoroutine(DelayInvoke(onClose));                   
                }
            }
        }

        void SaveSkipList() {
            if (!skipChanged) {
                return;
            }
            StringBuilder sb = new StringBuilder();
            // The value is the day of the year followed by each skipped id after a "?", e.g. day
            // 45 with ids 3 and 7 gives "45?3?7".
            sb.Append(DateTime.Now.DayOfYear.ToString());
            foreach (int item in noticeList.skipList) {
                sb.Append("?" + item);
            }
            PlayerPrefs.SetString("POPUP_NOTICE", sb.ToString());
        }

        public void SetNoticeList(INoticeList _noticeList, IPitayaService _pitayaService) {                      
            // Clears the list's pop-up flag, the previous queue and the change marker before the
            // queue is filled again.
            _noticeList.pop_up = false;
            noticeQueue.Clear();
            skipChanged = false;
            noticeList = _noticeList;
            pitayaService = _pitayaService;
            // A directly requested notice takes priority and is consumed by nulling it, so it is
            // shown once; otherwise every notice marked pop_up is queued in dictionary order.
            if (_noticeList.showNotice != null) {
                noticeQueue.Enqueue(_noticeList.showNotice);
                _noticeList.showNotice = null;
            }else {          
                foreach (KeyValuePair<int, INotice> item in _noticeList.noticeDic) {
                    if(item.Value.pop_up) {
                        noticeQueue.Enqueue(item.Value);
                    }
                }
            }

            LoadNotice();
        }

        public override void Refresh() {
        }

        public void SetNotShowTip(string tip) {
            skipLabel.text = tip;
        }

        void ResetState(GameObject obj) {
            obj.transform.localScale = Vector3.one;

            UIWidget r = obj.GetComponent<UIWidget>();

            if (r) {
                r.color = Color.white;
            }
        }

        public void SwitchTo(GameObject newNode) {
            StartCoroutine(SwitchWindow(currentNode, newNode));
            currentNode = newNode;
        }

        public void OnSkipClick() {
            this.isSkip = !this.isSkip;
        }

        IEnumerator SwitchWindow(GameObject oldNode, GameObject newNode) {
            TriggerAnimation(oldNode, ANIMATION_STATE_TRIGGER_HIDE);

            yield return new WaitForSeconds(0.3f);

            SwitchNextNotice();

            TriggerAnimation(newNode, ANIMATION_STATE_TRIGGER_SHOW);         
        }

        void LoadNotice() {
            // The old texture is dropped first, so a notice without a picture is laid out with no
            // image.
            noticeTexture.mainTexture = null;
            currNotice = noticeQueue.Dequeue();
            if(currNotice != null) {
                detail.text = currNotice.content;
                title.text = currNotice.title;
                if(string.IsNullOrEmpty(currNotice.pic_name)) {
                    RepositionDetail();
                }else {
                    pitayaService.loadTextureFile(string.Empty, currNotice.pic_name, delegate(Texture tx) {
                        // The load finishes later, and these Unity null checks skip the update if
                        // the view or texture was destroyed meanwhile.
                        if(this != null && noticeTexture != null) {
                            noticeTexture.mainTexture = tx;
                            RepositionDetail();
                        }
                    });
                }

                if(string.IsNullOrEmpty(currNotice.jump_url)) {
                    urlBtNode.SetActive(false);
                    normalBtNode.SetActive(true);
                }else {
                    urlBtNode.SetActive(true);
                    normalBtNode.SetActive(false);
                }

                isSkip = noticeList.skipList.Contains(currNotice.id);
            }
        }

        void RepositionDetail() {
            // The text sits 30 units below the anchor plus the image height; e.g. a 1640x400
            // texture is made pixel perfect, then width 820 with width-based aspect gives height
            // 200, so with baseY 0 the text goes to -230.
            float y = baseY - 30;
            Texture tex = noticeTexture.mainTexture;
            noticeTexture.gameObject.SetActive(tex != null);
            if (tex != null) {
                noticeTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                noticeTexture.MakePixelPerfect();
                noticeTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                noticeTexture.width = 820;
                y -= noticeTexture.height;
            }

            if (string.IsNullOrEmpty(detail.text)) {
                detail.gameObject.SetActive(false);
            }else {
                detail.gameObject.SetActive(true);
                Transform dm = detail.transform;
                dm.localPosition = new Vector3(0f, y);
            }

            // Refits the drag area's collider to the resized content so it covers the new layout.
            NGUITools.UpdateWidgetColliderFromChild(dragView);
        }

        public void JumpUrl() {
            if (!LockUI()) {
                return;
            }
            if (currNotice != null && !string.IsNullOrEmpty(currNotice.jump_url)) {
                if(currNotice.jump_url.Contains("jump://")) {
                    onNoticeJump(currNotice.jump_url.Replace("jump://", string.Empty));
                }else {
                    Application.OpenURL(currNotice.jump_url);
                }
            }
        }

        void SwitchNextNotice() {
            if(noticeQueue.Count > 0) {
                this.LoadNotice();
            }
        }

        void TriggerAnimation(GameObject obj, string trigger) {
            Animator animator = obj.GetComponent<Animator>();

            if (animator == null) {
                return;
            }

            obj.SetActive(true);

            // Both triggers are cleared first, so an opposite trigger that is still pending cannot
            // fire after the requested one.
            animator.ResetTrigger(ANIMATION_STATE_TRIGGER_HIDE);
            animator.ResetTrigger(ANIMATION_STATE_TRIGGER_SHOW);
            animator.SetTrigger(trigger);
        }
    }
}
