/*
 * Shows a paged friend ranking list and invite progress on an NGUI grid, and turns button presses
 * into events for outside listeners. A caller fills friends, PageNum and send_interval, then calls
 * RefreshFriends. RefreshFriends clears the grid and clones dummyItem for each friend on the
 * current page, and adds a copy of facebookBtn when the Facebook state is not logged in. Every
 * button handler first passes the LockUI gate; most then raise their event through a DelayInvoke
 * coroutine, while OnSendHeart and OnRecieveHeart raise theirs at once. clear and the reposition
 * helpers keep the list and the grid layout in step after cancels, deletions and removals.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class RankView : WireableView, IRankView
	{
		public event Action onCancel;
		public event Action onInvite;
		public event Action onNextPage;
		public event Action onLastPage;
		public event Action onLoadData;
		public event Action onUpdateInviteData;
		public event Action onSearch;
		public event Action onInputCode;
		public event Action<IRankItemView> onSendHeart;
		public event Action<IRankItemView> onReceiveHeart;
		public event Action<RankItemView> onDeleteFriend;
		public event Action onFacebookLogin;

		public UIButton nextPage;
		public UIButton lastPage;
		public UIGrid grid;
		public RankItemView dummyItem;
		public GameObject facebookBtn;
		public UIScrollView scrollContainer;
		public GameObject nextPageArrow;
		public UILabel friendPointLabel;
		public GameObject inputCodeBt;
		public GameObject searchBt;
		public UISprite inviteProgress;
		public UILabel inviteNum;
		public UILabel inviteTotal;
		public UILabel[] giftNums;
		public GameObject[] giftClear;
		public GameObject inviteMask;

		private GameObject facebookBtnCopy;
		/// <summary>
		/// Page size: page n covers friends[(n-1)*20] up to but not including friends[n*20].
		/// </summary>
		private int SHOW_FRIEND_NUM = 20;

		public bool IsNextPageVisible { set { NGUITools.SetActive (nextPage.gameObject, value); } }
		public bool IsLastPageVisible { set { NGUITools.SetActive (lastPage.gameObject, value); } }
		public string friendPoint { set { friendPointLabel.text = value; } }

		/// <summary>
		/// One-based page index; RefreshFriends and UpOutBounds derive the page bounds from it.
		/// </summary>
		public int PageNum { get; set; }

		public int PageTotal{ get; set; }

		/// <summary>
		/// Cooldown interval handed to every RankItemView's Init and RefreshCD, so set it before
		/// items are added.
		/// </summary>
		public int send_interval{get;set;}

		public List<FriendData> friends{ get; set; }

		/// <summary>
		/// Empties the list object itself, not just this reference, so any other holder of the same
		/// list also sees it empty; then destroys every row under the grid.
		/// </summary>
		private void clear(){
			if(friends != null){
				friends.Clear();
				friends = null;
			}
			NGUITools.DestroyChildren (grid.transform);
		}

		public void addItem(FriendData friend,
		                    IImageCachingService imageCache,
		                    IUser user,
		                    bool isLoginFacebook,
		                    string send_cd_time){
			// Each row is a clone of the dummyItem template, parented under the grid.
			GameObject item = NGUITools.AddChild (grid.gameObject, dummyItem.gameObject);
			RankItemView rankView = item.GetComponent<RankItemView> ();
			rankView.Init(friend, imageCache, user, isLoginFacebook, send_cd_time, send_interval);
			// Places the row at y = -rank, so rank 3 sits at -3; the Facebook button uses the same
			// scheme one step past the friend count.
			rankView.transform.localPosition = new Vector3(0, -friend.rank, 0);
			item.gameObject.SetActive(true);
			// A stored cooldown time is parsed and handed to RefreshCD; with none, a time one day
			// back is passed instead. Coroutines start only when the row is active in the
			// hierarchy, because Unity cannot run them on inactive objects.
			if (send_cd_time != null) {
				if (rankView.gameObject.activeInHierarchy) {
						
					// DateTime.Parse throws on a string it cannot read, so send_cd values must be
					// parseable date strings.
					DateTime nowTime = DateTime.Parse (send_cd_time);
					rankView.StartCoroutine (rankView.RefreshCD (nowTime, send_interval));
				}
				
			} else {
				if (rankView.gameObject.activeInHierarchy) {
					DateTime nowTime;
					nowTime = DateTime.Now.AddDays (-1);
					rankView.StartCoroutine (rankView.RefreshCD (nowTime, send_interval));
				}
			}
		}

		/// <summary>
		/// Hides the next-page arrow, raises onLoadData on the next coroutine step, and raises
		/// onUpdateInviteData about one second later.
		/// </summary>
		public override void Refresh(){
			nextPageArrow.SetActive (false);
			StartCoroutine (DelayInvoke (onLoadData,0f));
			// Invoke finds the method by its name string, so renaming DelayUpdateInviteData stops
			// this update without any compile error.
			Invoke ("DelayUpdateInviteData",1.0f);
		}

		private void DelayUpdateInviteData(){
			onUpdateInviteData();
		}

		/// <summary>
		/// Hiding the input-code button moves the search button to its parent's origin; showing it
		/// again does not move the search button back.
		/// </summary>
		public void ShowInputCodeBt(bool show,bool isInvited){
			inputCodeBt.SetActive (show);
			inviteMask.SetActive (isInvited);
			if (!show) {
				searchBt.transform.localPosition = Vector3.zero;
			}
		}

		public void SetInviteProgress (int num,List<int> gift_list,ILocalizationService localizationService)
		{
			// Progress is measured against the first gift threshold, floored at 1 so an empty list
			// or a zero threshold cannot divide by zero. Example: num 3 with gift_list [5, 10, 20]
			// fills 0.6 and shows "3" and "/ 5".
			int total = 1;
			
			if (gift_list.Count > 0) {
				total = Math.Max (1, gift_list [0]);
			}
			// Walks giftNums by index and reads gift_list and giftClear at the same index, so both
			// must be at least as long as giftNums. Reached thresholds show their cleared mark,
			// and the rest show a localized count.
			for (int i = 0,j = giftNums.Length; i < j; i++) {
				if (num >= gift_list [i]) {
					giftClear [i].SetActive (true);
					giftNums [i].gameObject.SetActive (false);
				} else {
					giftClear [i].SetActive (false);
					giftNums [i].gameObject.SetActive (true);
					giftNums [i].text = localizationService.GetText("invite_tips_progress_count", gift_list [i].ToString());
				}
			}
			inviteProgress.fillAmount = (float)num / (float)total;
			inviteNum.text = num.ToString ();
			inviteTotal.text = "/ " + total;
		}

		/// <summary>
		/// Rebuilds the grid for the current page from friends, which must be non-null here.
		/// </summary>
		public void RefreshFriends (IImageCachingService imageCache,
		                            IUser user,
		                            FacebookState fb_state,
		                            Dictionary<string,string> send_cd)
		{
			NGUITools.DestroyChildren (grid.transform);

			bool isLoginFacebook = false;
			// Facebook login is judged from the first local entry only: it counts as logged in
			// when that entry has an fb_id.
			foreach (FriendData d in friends) {
				if (d.is_local) {
					if (!String.IsNullOrEmpty(d.fb_id)) {
						isLoginFacebook = true;
					}
					break;
				}
			}

			// Example: PageNum 3 with 45 friends gives start 40 and end 60, and the loop stops
			// after index 44. A page that starts past the end of the list adds no friend rows.
			int start = (PageNum - 1) * SHOW_FRIEND_NUM;
			int end = PageNum * SHOW_FRIEND_NUM;
	
			int j = 0;
			if (start < friends.Count) {
				j = start;
				for (; j < end && j < friends.Count; j++) {
					FriendData ff = friends [j];
					// The local player's row takes the current user name, written into the shared
					// FriendData.
					if (ff.is_local) {
						ff.name = user.userName;
					}
					string send_cd_time = null;
					// Friends with no cooldown entry keep send_cd_time null, which addItem treats
					// as a time one day back.
					send_cd.TryGetValue (ff.uid, out send_cd_time);
					addItem (ff, imageCache, user, isLoginFacebook, send_cd_time);
				}
			}

			if (end >= friends.Count) {
				nextPageArrow.SetActive (false);
			} else {
				nextPageArrow.SetActive (false);
			}

			if (fb_state != FacebookState.LoggedIn) {
				// The Facebook button goes at y = -(count + 1), one step past the friend count.
				addFacebookItem (friends != null ? friends.Count + 1 : 0);
			}

			Repoistion ();
		}

		/// <summary>
		/// Repositions the grid now, flags it for another pass, and resets the scroll view 0.1
		/// seconds later on the main thread.
		/// </summary>
		private void Repoistion(){
			grid.Reposition ();
			grid.repositionNow = true;
			Loom.QueueOnMainThread (() => {
				scrollContainer.ResetPosition();
			}, 0.1f);
		}

		private void addFacebookItem (int y)
		{
			// Only this one copy is tracked; RemoveFacebook destroys the copy stored here.
			facebookBtnCopy = NGUITools.AddChild (grid.gameObject, facebookBtn);
			facebookBtnCopy.transform.localPosition = new Vector3 (0, -y, 0);

			facebookBtnCopy.gameObject.SetActive (true);
		}

		public void OnInvite ()
		{
			// A refused LockUI(0.4f) drops the press; the same gate opens every handler below.
			if (!LockUI (0.4f))
				return;
			StartCoroutine (DelayInvoke (onInvite, 0f));
		}

		public void OnCancel ()
		{
			if (!LockUI (0.4f))
				return;
			// The list and grid are cleared before onCancel runs, so listeners see an empty view.
			StartCoroutine (DelayInvoke (() => {
				clear ();
				onCancel ();
			}, 0f));
		}

		public void OnNextPage(){
			if (!LockUI (0.4f))
				return;
			StartCoroutine (DelayInvoke (onNextPage,0f));
		}

		public void OnLastPage(){
			if (!LockUI (0.4f))
				return;
			StartCoroutine (DelayInvoke (onLastPage,0f));
		}

		public override void Remove ()
		{
			clear ();
		}

		public void OnSearch(){
			if (!LockUI (0.4f))
				return;
			StartCoroutine (DelayInvoke (onSearch,0f));
		}

		public void OnInputCode(){
			if (!LockUI (0.4f))
				return;
			StartCoroutine (DelayInvoke (onInputCode ,0f));
		}
		public void OnDeleteFriend(RankItemView itemView){
			if (!LockUI (0.4f))
				return;
		    StartCoroutine (DelayInvoke (() => {
					this.onDeleteFriend(itemView);
			}, 0f));
		}

		public void OnSendHeart(RankItemView itemView){
			if (!LockUI (0.4f))
				return;
			onSendHeart (itemView);
			// Restarts the row's cooldown from one minute ago, right after the send event is
			// raised.
			DateTime nowTime = DateTime.Now.AddMinutes(-1);
			itemView.StartCoroutine (itemView.RefreshCD (nowTime, send_interval));
		}

		public void OnRecieveHeart(RankItemView itemView){
			if (!LockUI (0.4f))
				return;
			// Only the local player's row reacts. It flips recieve_heart between 0 and 1, with any
			// value other than 1 becoming 1, then updates both markers and raises onReceiveHeart.
			if (itemView.data.is_local) {
				itemView.user.recieve_heart = (itemView.user.recieve_heart == 1) ? 0 : 1;
				itemView.yes_receive.gameObject.SetActive (itemView.user.recieve_heart == 1);
				itemView.not_receive.gameObject.SetActive (itemView.user.recieve_heart != 1);
				onReceiveHeart (itemView);
			}
		}

		/// <summary>
		/// Removes the first row whose uid equals fid after trimming both. Destroy takes effect
		/// only at the end of the frame, so the immediate reposition still counts the row; the
		/// second reposition, 0.1 seconds later and looked up by name, lays out the grid without
		/// it.
		/// </summary>
		public void ConfirmDeleteFriend(string fid){
			List<Transform> ts = grid.GetChildList ();
			for (int i = 0; i < ts.Count; i++) {
				Transform t = ts [i];
				RankItemView view = t.GetComponent<RankItemView> ();
				if (view.data.uid.Trim () == fid.Trim ()) {
					Destroy (view.gameObject);
					Invoke ("Repoistion", 0.1f);
					break;
				}
			}
			Repoistion ();
		}

		public void OnFacebook ()
		{
			if (!LockUI (0.4f))
				return;
			StartCoroutine (DelayInvoke (onFacebookLogin, 0f));
		}

		public void RemoveFacebook(){
			// Does nothing when no copy exists, so repeated calls are no-ops.
			if (facebookBtnCopy != null) {
				NGUITools.Destroy (facebookBtnCopy);
				facebookBtnCopy = null;
				grid.Reposition ();
			}
		}

		public void UpOutBounds ()
		{
			// Shows the arrow only when friends run past the current page. Example: PageNum 1 with
			// 25 friends gives 25 > 20, so the arrow shows.
			if (friends != null && friends.Count > (PageNum * SHOW_FRIEND_NUM)) {
				nextPageArrow.SetActive (true);
			} else {
				nextPageArrow.SetActive (false);
			}
		}
	}
}
