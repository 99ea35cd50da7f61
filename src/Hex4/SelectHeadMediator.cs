/*
 * Drives the avatar picker. RefreshView passes texts and the user's current head to the view, and
 * builds the head list only once per mediator. The view reports the chosen id to onConfirm. A
 * changed id is stored on the user, persisted via saveUser and announced with a "ChangeHead"
 * signal, and then the screen closes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Alsanor.Hex4{
	
	public class SelectHeadMediator:ManagedMediator<ISelectHeadView>{
		
		private const string TYPE_ASK="ask";
		private const string TYPE_SEND="send";
		private const string TYPE_INVITE="invite";
		private bool isHeadDataUpdated=false;
		
		[Inject]
		public Pitaya.Services.IPitayaService pitaya{ get; set; }
		[Inject]
		public IUser user{ get; set; }
		[Inject]
		public SaveUserSignal saveUser{ get; set; }
		[Inject]
		public CommonSignal commonSignal{ get; set; }
		
		protected override void WireUp(){
			view.onConfirm += onConfirm;
			view.onClose += OnClose;
		}

		protected override void TearDown(){
			view.onConfirm -= onConfirm;
			view.onClose -= OnClose;
		}
		
		public override void RefreshView(){
			view.audioService=audioService;
			view.titleText = string.Empty;
			view.askText = string.Empty;
			view.selectAllText=localizationService.GetText("button_selectall");
			view.userHeadID=user.head;
			OnFriendDataUpdated();
			view.Refresh();
		}
		
		private void OnFriendDataUpdated(){
			// Only the first RefreshView builds the list. Later refreshes do not call InitHeads
			// again.
			if(!isHeadDataUpdated){
				isHeadDataUpdated=true;
				UpdateItemList();
			}
		}

		private string GetButtonType(string type){
			string buttonType;
			if(type.Contains(TYPE_SEND)){
				buttonType=TYPE_SEND;
			}else if(type.Contains(TYPE_INVITE)){
				buttonType=TYPE_INVITE;
			}else{
				buttonType=TYPE_ASK;
			}
			return buttonType;
		}
		
		private void UpdateItemList(){
			List<HeadData> iconNames=new List<HeadData>();
			// Normal heads get ids 1 to NormalHeadNum, so 12 normal heads give ids 1-12.
			for(int j=0;j<Settings.NormalHeadNum;j++){
				var headData=new HeadData();
				headData.h_id= j+1;
				iconNames.Add(headData);
			}
			
			List<int> list=user.GetGiftHeadList();
			// Gift heads above 100+GiftHeadNum are skipped. With GiftHeadNum 5, ids up to 105 are
			// listed.
			int point=100+Settings.GiftHeadNum;
			foreach(int avatarid in list){
				if(avatarid>point)continue;
				var headData=new HeadData();
				headData.h_id=avatarid;
				iconNames.Add(headData);
			}
			
			view.InitHeads(iconNames, null);
		}
		
		private void onConfirm(int id) {
			// Picking the current head skips the saving and the signal, but the screen still
			// closes.
			if(id!=user.head){
				user.head=id;
				saveUser.Dispatch(true);
				commonSignal.Dispatch("ChangeHead",true);
			}
			OnClose ();
		}
		
		private void OnClose() {
			managedViewEvent.Dispatch(_screenId+"!Close");
		}
	}
}
