/*
 * The friend-search screen view. Its button handlers lock the UI for 0.4 and raise the matching
 * event through DelayInvoke, while the mediator fills in the result card and the invite code. data
 * holds the friend found by the last search, and AddFriend acts only while data is set.
 */
using System;
using UnityEngine;
namespace Alsanor.Hex4{
	public class SearchView:WireableView,ISearchView{
		
		public string invite_code{get;set;}
		public event Action onCancel;
		public event Action<string> onSearch;
		public event Action<string> onAddFriend;
		public event Action onFaceBook;
		public event Action onInviteOther;
		public event Action onLine;
		public event Action onTwitter;
		public event Action onMessage;
		public FriendData data{ get; set; }
		public GameObject itemObj;
		public UIInput searchInput;
		public UILabel name;
		public UILabel starNum;
		public UILabel invite_code_label;
		public UI2DSprite picture;
		public UISprite localPicture;
		public GameObject addbtn;
		
		public string search_default_txt{get;set;}
		
		public void OnCancel(){
			if(LockUI(0.4f)){
				StartCoroutine(DelayInvoke(onCancel));
			}
		}
		
		void Awake(){
			invite_code_label.text=string.Empty;
			itemObj.SetActive(false);
			// search_default_txt is copied only here. ClearInput later replaces the default text
			// with "ID:".
			searchInput.defaultText=search_default_txt;
			searchInput.value=string.Empty;
		}

		public void StartSearch(){
			if(LockUI(0.4f)){
				// The input value is read when the delayed call runs, not when the button is
				// pressed.
				StartCoroutine(DelayInvoke(()=>onSearch.Invoke(searchInput.value)));
			}
		}
		
		public void AddFriend(GameObject itemView){
			if(data!=null){
				if(LockUI(0.4f)){
					StartCoroutine(DelayInvoke(_AddFriend));
				}
			}
		}

		public void RefreshFriends(FriendData friend, IImageCachingService imageCache, IUser user,bool isInviteOK=false){
			itemObj.SetActive(true);
			
			data=friend;
			name.text=friend.name;
			starNum.text=""+friend.stars;
			
			// A cached image for "fb"+fb_id is used when present. Otherwise the local sprite named
			// by the avatar number is shown, so avatar 3 uses sprite "3". The picture not in use
			// is blanked, so only one of the two shows.
			var image = imageCache.GetImage("fb"+friend.fb_id);
			if(image!=null){
				picture.sprite2D = image;
				localPicture.spriteName = string.Empty;
			}else{
				localPicture.spriteName = ""+friend.avatar;
				picture.sprite2D = null;
			}
			// After a successful invite the add button is hidden; in every other case it is shown.
			if(isInviteOK){
				addbtn.gameObject.SetActive(false);
			}else{
				addbtn.gameObject.SetActive(true);
			}
		}
		
		public void RefreshInviteCode(string code){
			invite_code_label.text=code;
		}
		
		public void ClearInput(){
			searchInput.value=string.Empty;
			searchInput.defaultText="ID:";
		}
		
		private void _AddFriend(){
			// The mediator's handler ignores this argument and reads view.data.uid instead.
			onAddFriend(data.uid);
		}

		public void OnFaceBook(){
			if(LockUI(0.4f)){
				StartCoroutine(DelayInvoke(onFaceBook));
			}
		}
		public void OnInviteOther(){
			if(LockUI(0.4f)){
				StartCoroutine(DelayInvoke(onInviteOther));
			}
		}
		public void OnLine(){
			if(LockUI(0.4f)){
				StartCoroutine(DelayInvoke(onLine));
			}
		}
		public void OnTwitter(){
			if(LockUI(0.4f)){
				StartCoroutine(DelayInvoke(onTwitter));
			}
		}
		
		public void OnMessage(){
			if(LockUI(0.4f)){
				StartCoroutine(DelayInvoke(onMessage));
			}
		}
	}
}
