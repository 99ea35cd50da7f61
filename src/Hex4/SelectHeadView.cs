/*
 * Shows a scrollable grid of selectable head icons and tracks the chosen one in userHeadID.
 * InitHeads stores the list and starts a coroutine that rebuilds the grid from it, and Refresh
 * resyncs the title and the highlights. Clicks on items come back through OnSelectHead, so only
 * the item whose id matches the selection stays highlighted. Close and confirm go out through the
 * onClose and onConfirm events after a UI lock check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class SelectHeadView : WireableView, ISelectHeadView
    {
        public GameObject headPrefab;
        public UIScrollView scrollView;
        public UIGrid grid;
        public UILabel title;
        /// <summary>
        /// Guards ShowList so the grid is built once per InitHeads call; InitHeads clears it to
        /// force a rebuild.
        /// </summary>
        private bool isInited = false;
        private bool _selectAll;
        private readonly List<HeadItemView> displayedItems = new List<HeadItemView>();
        private const int SPACING = 16;
        private IImageCachingService _imageCachingService;
        private List<HeadData> headList;

        public event Action onClose = delegate { };
        public event Action<int> onConfirm = delegate { };
        public string titleText { private get; set; }
        public string askText { private get; set; }
        public string selectAllText { private get; set; }
        public int userHeadID { get; set; }
        public IAudioService audioService { get; set; }

        public override void Refresh()
        {
            title.text = titleText;
            ResetItems();
        }

        public void InitHeads(List<HeadData> headList, IImageCachingService imageCache)
        {
            isInited = false;
            this.headList = headList;
            StartCoroutine(ShowList());
        }

        private void ResetItems()
        {
            foreach (var item in displayedItems)
            {
                // Re-applies the highlight from userHeadID, which has a public setter and can
                // change after the items were built.
                item.Selected = userHeadID == item.id;
            }
            grid.Reposition();
            scrollView.ResetPosition();
        }

        IEnumerator ShowList()
        {
            if (headList != null && !isInited)
            {
                // Existing children and tracked items are dropped first, so a rebuild does not
                // stack new items on top of old ones.
                NGUITools.DestroyChildren (grid.transform);
                displayedItems.Clear();

                foreach (var head in headList)
                {
                    GameObject go = NGUITools.AddChild (grid.gameObject, headPrefab);
                    HeadItemView headItem = go.GetComponent<HeadItemView>();
                    headItem.onSelectHead += OnSelectHead;
                    headItem.Init (head.h_icon, head.h_id);
                    headItem.Selected = head.h_id == userHeadID;
                    grid.AddChild (go.transform);
                    displayedItems.Add(headItem);
                }
                grid.Reposition();
                isInited = true;
            }
            yield return null;
        }

        private void AddFriend(int index, string id, string name, Sprite portrait)
        {
        }

        public override void Remove()
        {
            _imageCachingService = null;
        }

        public void OnClose()
        {
            if (onClose != null)
            {
                // Nothing is raised when LockUI(0.4f) returns false.
                if (!LockUI(0.4f)) return;
                StartCoroutine(DelayInvoke(onClose, 0f));
            }
        }

        public void OnSelectHead(int h_id)
        {
            audioService.Play(AudioId.NeutralButtonReal);
            // The userHeadID stored here is the value that OnSelectConfirm later sends out.
            userHeadID = h_id;
            foreach (var item in displayedItems)
            {
                item.Selected = item.id == h_id;
            }
        }

        public void OnSelectConfirm()
        {
            if (onConfirm != null)
            {
                if (!LockUI(0.4f)) return;
                // The lambda reads userHeadID when it is invoked, so the latest selection is sent.
                StartCoroutine(DelayInvoke(() => onConfirm(userHeadID), 0f));
            }
        }
    }
}
