/*
 * Builds a scrollable grid of friend rows from a friend list and reports which rows the player
 * selects. AddFriends stores the list and cooldown interval, then ShowList destroys the old rows
 * and creates one MFSFriendView per friend, starting each row's cooldown from a stored time.
 * OnSend walks the displayed rows twice. First it restarts the cooldown of each active, selected
 * row and hands a uid-to-time map to onRecoardRequestCD. Then, through DelayInvoke, it passes the
 * selected ids to onSend. OnSend and OnClose go ahead only when LockUI returns true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Alsanor.Hex4
{
    public class MFSView : WireableView, IMFSView
    {
        private const int SPACING = 16;
        public GameObject friendPrefab;
        public UIScrollView scrollView;
        public UIGrid grid;
        public UILabel title;

		/// <summary>
		/// Row views in the same order as friendList; ShowList rebuilds them, and OnSend and
		/// ResetItems read selection state from them.
		/// </summary>
		private List<MFSFriendView> displayedItems = new List<MFSFriendView>();
        private bool isInited = false;
		/// <summary>
		/// 是否已经全选
		/// </summary>
		private bool _selectAll = false;

        private IImageCachingService _imageCachingService;

        private List<FriendData> friendList;
        /// <summary>
        /// Starts as an empty lambda, so invoking it with no subscribers does nothing; _onClose is
        /// set up the same way.
        /// </summary>
        private Action<List<string>> _onSend = (List<string> list) => { };
        private Action<System.Collections.Generic.Dictionary<string, string>> _onRecoardRequestCD;
        private Action _onClose = () => { };

        /// <summary>
        /// Cooldown interval from AddFriends, passed to every RefreshCD call, both when rows are
        /// built and when a send restarts them.
        /// </summary>
        private int request_interval = 0;

		public event Action<List<string>> onSend
		{ 
			add
			{
				_onSend += value;
			}
			remove
			{
				_onSend -= value;
			}
		}

        public event Action<System.Collections.Generic.Dictionary<string, string>> onRecoardRequestCD
        {
            add
            {
                _onRecoardRequestCD += value;
            }
            remove
            {
                _onRecoardRequestCD -= value;
            }
        }

		public event Action onClose
		{ 
			add
			{
				_onClose += value;
			}
			remove
			{
				_onClose -= value;
			}
		}

		public string titleText
		{ private get; set; }

		public string askText
		{ private get; set; }
		

		public string selectAllText
		{ private get; set; }


		public override void Refresh()
		{
			Debug.Log("MFSView Show");

			title.text = titleText;
        }

        public override void Remove()
        {

            _imageCachingService = null;

            NGUITools.DestroyChildren(grid.transform);//just for garbage collection
        }

        /// <summary>
        /// Clearing isInited first is what lets ShowList rebuild the rows; request_cd maps a uid to
        /// a stored request time string.
        /// </summary>
        public void AddFriends(List<FriendData> friendList, IImageCachingService imageCache, System.Collections.Generic.Dictionary<string, string> request_cd, int request_interval)
        {
            isInited = false;
			
			this.friendList = friendList;
            this.request_interval = request_interval;
            StartCoroutine(ShowList(imageCache, request_cd));
        }

		private void ResetItems()
		{ 
			foreach(MFSFriendView item in displayedItems)
			{ 
				item.Selected = false;
			}
		}

		/// <summary>
		/// All work happens before the single yield, so the rows are built in the same frame
		/// StartCoroutine is called. An empty friendList yields no rows but still marks the view
		/// inited; a null one leaves the old rows in place.
		/// </summary>
		IEnumerator ShowList(IImageCachingService imageCache, System.Collections.Generic.Dictionary<string, string> request_cd)
        {
            if (isInited == false && friendList != null)
            {
                // Removes the old row objects from the grid and clears the tracked views.
                NGUITools.DestroyChildren(grid.transform);
                displayedItems.Clear();
				foreach (FriendData item in friendList)
                {
                    GameObject go = NGUITools.AddChild(grid.gameObject, friendPrefab);
                    MFSFriendView view = go.GetComponent<MFSFriendView>();
                    view.Init(item, imageCache);
                    grid.AddChild(go.transform);
					displayedItems.Add(view);
                    go.SetActive(true);

                    string request_time_str = null;
                    // No entry or an empty string starts the row from one day before now.
                    // Otherwise the string must be one DateTime.Parse accepts, which is what
                    // OnSend stores through DateTime.Now.ToString() in the same culture.
                    request_cd.TryGetValue(item.uid,out request_time_str);
                    if (string.IsNullOrEmpty(request_time_str))
                    {
                        System.DateTime requestTime = System.DateTime.Now.AddDays(-1);
                        view.StartCoroutine(view.RefreshCD(requestTime, request_interval));
                    }
                    else
                    {
                        System.DateTime requestTime = System.DateTime.Parse(request_time_str);
                        view.StartCoroutine(view.RefreshCD(requestTime, request_interval));
                    }
                }
                // Runs once after all rows are added so the grid lays them out together.
                grid.Reposition();
                isInited = true;
            }
            yield return null;
        }

        public void OnClose()
        {
			if(_onClose != null)
			{
				if(!LockUI())
				{
					return ;
				}

				StartCoroutine(DelayInvoke(_onClose , 0.0f));
            }
        }
        /// <summary>
        /// A row counts as selected only when it is active in the hierarchy and marked Selected.
        /// The delayed callback applies the same test again, so the id list reflects selection at
        /// the moment that callback runs.
        /// </summary>
        public void OnSend()
        {
			if(_onSend != null)
			{
				if(!LockUI())
				{
					return ;
				}

				System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
				foreach (MFSFriendView item in displayedItems)
				{
					if (item.gameObject.activeInHierarchy && item.Selected)
					{
						MFSFriendView friend = item.GetComponent<MFSFriendView>();

                        //这里用不正常时间, 重置倒计时
                        DateTime requestTime = System.DateTime.Now;
                        DateTime now = requestTime.AddMinutes(-1);
                        friend.StartCoroutine(friend.RefreshCD(now, request_interval));

                        // Dictionary.Add throws on a duplicate key, so two selected rows with the
                        // same uid would stop the send at this point.
                        dic.Add(friend.friendData.uid, System.DateTime.Now.ToString());
                    }
				}
                _onRecoardRequestCD(dic);

                StartCoroutine(DelayInvoke(()=> {
                    List<string> list = new List<string>();
                    foreach (MFSFriendView item in displayedItems)
                    {
                        if (item.gameObject.activeInHierarchy && item.Selected)
                        {
                            list.Add(item.id);
                        }
                    }
                    _onSend(list);
                }
                , 0));
            }
        }
	}
}
