/*
 * Mediates the friend-search screen. It wires the view's button events to pitaya server calls and
 * turns the JSON replies into view updates or confirm dialogs. RefreshView requests the player's
 * invite code, and the reply is kept in shareData for sharing later. A search by code stores the
 * found friend in view.data, and adding a friend sends that friend's uid. Status codes 404 to 407
 * in either reply fill the shared commonConfirmContext and dispatch "!ShowCommonView".
 */
using System;
using Alsanor.Foundation.Json;
using UnityEngine;
using Pitaya.Services;
namespace Alsanor.Hex4{
	public class SearchMediator:ManagedMediator<ISearchView>{
		[Inject]
		public IUser user{ get; set; }
		[Inject]
		public IPitayaService pitaya{ get; set; }
		[Inject]
		public ICommonConfirm commonConfirmContext{ get; set; }
		[Inject]
		public IImageCachingService imageCachingService{ get; set; }
		[Inject]
		public ILocalizationService localizationService{ get; set; }
		[Inject]
		public ISettings settings{ get; set; }
		[Inject]
		public IAudioService audioService{ get; set; }

		private CodeData shareData;

		/// <summary>
		/// Each handler hooked here is removed again in TearDown.
		/// </summary>
		protected override void WireUp(){
			view.onCancel += OnCancel;
			view.onSearch += OnSearch;
			view.onAddFriend += OnAddFriend;
			view.onFaceBook += OnFacebook;
			view.onInviteOther += OnInviteOther;
			view.onLine += OnLine;
			view.onTwitter += OnTwitter;
			view.onMessage += OnMessage;
		}

		protected override void TearDown(){
			view.onCancel -= OnCancel;
			view.onSearch -= OnSearch;
			view.onAddFriend -= OnAddFriend;
			view.onFaceBook -= OnFacebook;
			view.onInviteOther -= OnInviteOther;
			view.onLine -= OnLine;
			view.onTwitter -= OnTwitter;
			view.onMessage -= OnMessage;
		}
		
		public override void RefreshView(){
			audioService.Play(AudioId.MenuAppearance);
			// The reply arrives later in InviteCodeCallback. Until then shareData stays null and
			// OnInviteOther does nothing.
			pitaya.getInviteCode(SocialType.Facebook, InviteCodeCallback);
			view.search_default_txt=localizationService.GetText("search_friend_inputid");
		}

		private void OnCancel(){
			audioService.Play(AudioId.NeutralButton);
			managedViewEvent.Dispatch("!Cancel");
		}

		private void OnSearch(string id){
			// An empty or null code sends no request.
			if(!string.IsNullOrEmpty(id)){
				pitaya.searchByCode(id, SearchFriendCallback);
			}
		}

		private void InviteCodeCallback(string json){
			try {
				CodeData codeData=JSON.Deserialize<CodeData>(json);
				// Only status 200 stores the reply. Any other status leaves the previous shareData
				// and the label unchanged.
				if(codeData.status==200){
					shareData=codeData;
					string code=codeData.code;
					view.RefreshInviteCode(code);
				}
			}catch(Exception e){
				Log.Warning("Failed to load invite  data: " + json, e.Message);
			}
		}
		
		private void SearchFriendCallback(string json){
			// The input is cleared before parsing, whatever the outcome.
			view.ClearInput();
			try {
				JSONNode node=JSON.Deserialize(json);
				// A missing status reads as 0, which matches no branch, so nothing further
				// changes.
				int status =node.GetInt("status",0);
				if(status== 404 ){
					InvalidInviteCode();
				}else if(status== 405 ){
					RepeatAddFriend();
				}else if(status== 406 ){
					InviteUpperLimit();
				}else if(status== 407 ){
					BeInvitedUpperLimit();
				}else if(status== 200 ){
					JSONArray content =node.GetCollection("content",null);
					// Only the first entry of content is used, and an empty array shows nothing.
					if(content.Count >0){
						JSONNode info=content[0];
						FriendData friendData=new FriendData();
						friendData.fb_id=info.GetString("fb_id",null);
						friendData.name=info.GetString("name",null);
						friendData.uid=info.GetString("uid",null);
						friendData.is_local=info.GetBoolean("is_local",false);
						friendData.stars=info.GetInt("stars",0);
						friendData.avatar=info.GetInt("avatar",0);
						SearchOK(friendData);
					}
				}
			}catch(Exception e){
				Log.Warning("Failed to load invite  data: " + json, e.Message);
			}
		}


		public void AddFriendCallback(string json){
			try {
				JSONNode node=JSON.Deserialize(json);
				int status =node.GetInt("status",0);
				if(status== 404 ){
					InvalidInviteCode();
				}else if(status== 405 ){
					RepeatAddFriend();
				}else if(status== 406 ){
					InviteUpperLimit();
				}else if(status== 407 ){
					BeInvitedUpperLimit();
				}else if(status== 200 || status== 206 ){
					InivteOK();
				}
			}catch(Exception e){
				Log.Warning("Failed to load invite  data: " + json, e.Message);
			}
		}
		
		private void InvalidInviteCode(){
			Loom.QueueOnMainThread(()=>{
				audioService.Play(AudioId.Pity);
			},0.5f);
			// The dialog is rebuilt after Reset with state 8. Its callback, ClearInput, wipes the
			// input and view.data when it is invoked.
			commonConfirmContext.Reset();
			commonConfirmContext.descLabel= localizationService.GetText("UI_friend_notfound") ;
			commonConfirmContext.num= 0 ;
			commonConfirmContext.state= 8;
			commonConfirmContext.callback= ClearInput ;
			managedViewEvent.Dispatch ("!ShowCommonView");
		}

		private void ClearInput(){
			view.ClearInput();
			// Once view.data is null, add presses do nothing in both the view and this mediator
			// until a new search succeeds.
			view.data=null;
		}
		
		private void RepeatAddFriend(){
			Loom.QueueOnMainThread(()=>{
				audioService.Play(AudioId.Pity);
			},0.5f);
			commonConfirmContext.Reset();
			commonConfirmContext.descLabel= localizationService.GetText("UI_friend_areadyexist") ;
			commonConfirmContext.num= 0 ;
			commonConfirmContext.state= 8;
			commonConfirmContext.callback= ClearInput ;
			managedViewEvent.Dispatch ("!ShowCommonView");
		}
		
		private void InviteUpperLimit(){
			Loom.QueueOnMainThread(()=>{
				audioService.Play(AudioId.Pity);
			},0.5f);
			commonConfirmContext.Reset();
			commonConfirmContext.descLabel= localizationService.GetText("UI_friend_applynumlimit") ;
			commonConfirmContext.num= 0 ;
			commonConfirmContext.state= 8;
			commonConfirmContext.callback= ClearInput ;
			managedViewEvent.Dispatch ("!ShowCommonView");
		}
		
		private void BeInvitedUpperLimit(){
			Loom.QueueOnMainThread(()=>{
				audioService.Play(AudioId.Pity);
			},0.5f);
			commonConfirmContext.Reset();
			commonConfirmContext.descLabel= localizationService.GetText("UI_friend_applyfail") ;
			commonConfirmContext.num= 0 ;
			commonConfirmContext.state= 8;
			commonConfirmContext.callback= ClearInput ;
			managedViewEvent.Dispatch ("!ShowCommonView");
		}
		
		private void SearchOK(FriendData friendData){
			if(friendData==null){return; }
			view.RefreshFriends(friendData,imageCachingService,user);
			view.data=friendData;
		}

		private void InivteOK(){
			commonConfirmContext.Reset();
			commonConfirmContext.descLabel= localizationService.GetText("UI_friend_applysucess") ;
			commonConfirmContext.titleLabel= "Message";
			commonConfirmContext.icon="friend_illust";
			commonConfirmContext.num= 0 ;
			commonConfirmContext.callback= null ;
			managedViewEvent.Dispatch ("!ConfirmAddFriend");
			// The found friend is redrawn with isInviteOK true, which hides the add button.
			// ClearInput must run after this, because it nulls the view.data that the redraw
			// reads.
			view.RefreshFriends(view.data,imageCachingService,user,true);
			ClearInput();
		}
		
		private void OnAddFriend(string id){
			if(view.data!=null){
				// The uid comes from the last successful search, not from the id argument passed
				// by the view.
				pitaya.addFriendById(view.data.uid, AddFriendCallback);
			}
		}

		private void OnInviteOther(){
			audioService.Play(AudioId.NeutralButton);
			// Sharing is offered only after an invite code reply with status 200 has been stored.
			if(shareData!=null&&shareData.status==200){
				// Unlike the error dialogs, no Reset comes before these assignments, so any field
				// not set here keeps its earlier value.
				commonConfirmContext.descLabel= localizationService.GetText("invite_tips_invite_by_other");
				commonConfirmContext.icon= "common_icon_error";
				commonConfirmContext.state= 7;
				// The callback reads shareData when it is invoked, so a newer invite code reply
				// changes what gets shared.
				commonConfirmContext.callback= ()=>{
					SocialConnector.Share(shareData.content,shareData.facebook.link,string.Empty);
				} ;
				managedViewEvent.Dispatch ("!ShowCommonView");
			}
		}
		
		private void OnFacebook(){
			audioService.Play(AudioId.NeutralButton);
			commonConfirmContext.descLabel= localizationService.GetText("common_tips_facebook_unavaliable") ;
			commonConfirmContext.state= 5;
			managedViewEvent.Dispatch ("!ShowCommonView");
		}
		
		private void OnLine(){
			audioService.Play(AudioId.NeutralButton);
			pitaya.inviteShare(SocialType.Line);
		}

		private void OnTwitter(){
			audioService.Play(AudioId.NeutralButton);
			pitaya.inviteShare(SocialType.Twitter);
		}
		
		private void OnMessage(){
		}
	}
}
