/*
 * Mediates between the ranking view and the game's services. RefreshView resets state, fills the
 * friend-point and invite widgets, and asks the server for the invite count. Server replies arrive
 * as JSON callbacks that update the view or the user model. Button handlers in the view dispatch
 * managed view events to open other dialogs, setting up the shared commonConfirmContext first.
 * WireUp and TearDown attach and detach the same set of handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Alsanor.Hex4;
using Pitaya.Services;
using Alsanor.Foundation.Json;


namespace Alsanor.Hex4  
{
	public class RankMediator : ManagedMediator<IRankView>
	{

		/// <summary>
		/// The current process UID for UI operation
		/// </summary>
		private string currentProcessUID = string.Empty;

		#region Injection Properties

        [Inject]
        public IUser user { get; set; }
        [Inject]
        public SaveUserSignal saveUser { get; set; }
        [Inject]
        public Pitaya.Services.IPitayaService pitaya { get; set; }
        [Inject]
        public IFacebookService facebookService { get; set; }
        [Inject]
        public IImageCachingService imageCachingService { get; set; }
        [Inject]
        public UpdateInviteFriendDataSignal updateInviteData { get; set; }
        [Inject]
        public ICommonConfirm commonConfirmContext {get;set;}
        [Inject]
        public MissionDoneSignal missionDone { get; set; }
        [Inject]
        public ISettings settings{ get; set; }

		#endregion

		/// <summary>
		/// Guards against repeated invited-friend requests. RefreshView clears it, and a non-200
		/// reply clears it so the next attempt can retry.
		/// </summary>
		private bool isInviteDataUpdated = false;

        /// <summary>
        /// uid of the last friend a heart was sent to.
        /// </summary>
        private string send_heart_id;

		private static Action onCloseFriends;

		/// <summary>
		/// Each handler attached here is detached in TearDown. Adding an event in one method needs
		/// the same change in the other, or a handler will outlive the mediator.
		/// </summary>
		protected override void WireUp()
		{
			view.onCancel += OnCancel;
			view.onInvite += OnInvite;

			view.onNextPage += OnNextPage;
			view.onLastPage += OnLastPage;

			view.onLoadData += OnLoadData;
			view.onUpdateInviteData += OnUpdateInviteData;

			view.onSearch += OnSearch;
			view.onInputCode += OnInputCode;

            view.onSendHeart += OnSendHeart;
            view.onReceiveHeart += OnReceiveHeart;
            view.onDeleteFriend += OnDeleteFriend;
			view.onFacebookLogin += OnFacebookLogin;

			facebookService.onLogin += UpdateLoginLabel;
			updateInviteData.AddListener (RefreshInviteCodeBt);
		}

		protected override void TearDown()
		{
			view.onCancel -= OnCancel;
            view.onInvite -= OnInvite;

            view.onNextPage -= OnNextPage;
            view.onLastPage -= OnLastPage;

            view.onLoadData -= OnLoadData;
            view.onUpdateInviteData -= OnUpdateInviteData;

            view.onSearch -= OnSearch;
            view.onInputCode -= OnInputCode;

            view.onSendHeart -= OnSendHeart;
            view.onReceiveHeart -= OnReceiveHeart;
            view.onDeleteFriend -= OnDeleteFriend;
            view.onFacebookLogin -= OnFacebookLogin;

			facebookService.onLogin -= UpdateLoginLabel;
			updateInviteData.RemoveListener (RefreshInviteCodeBt);
		}

		public override void RefreshView ()
		{
			base.RefreshView ();

			audioService.Play(AudioId.MenuAppearance, true);

			// Resetting here means the invited-friend list is fetched again after each reopen of
			// the view.
			isInviteDataUpdated = false;
            view.send_interval = settings.friend_send_heart_interval;

            view.friendPoint = string.Format("{0}", user.friendPoint);
			RefreshInviteCodeBt ();

            view.Refresh();
			view.SetInviteProgress (0, settings.inviteGift, localizationService);

            // The invite progress starts at 0 and is replaced when GetInviteCountCBK receives a
            // 200 reply.
            pitaya.getInviteCount (GetInviteCountCBK);
		}


		#region UI 刷新

        public void RefreshInviteCodeBt()
        {
			// The input-code button depends on whether this build's version is not newer than
			// settings.maxVersion, and on whether the user was already invited.
			view.ShowInputCodeBt(
				CompareVersion(
					BuildEnvironmentConfig.current.appVersion.Split('.'),
					settings.maxVersion.Split('.')) <= 0,
				user.IsInvited());
        }

		private void GetInviteCountCBK (string json)
		{
			try
			{
				JSONNode jSONNode = JSON.Deserialize(json);
				// Replies with a status other than 200 leave the progress at 0. Malformed JSON is
				// logged as a warning.
				int status = (int)jSONNode.GetInt("status", 0);
				if (status == 200)
				{
					int count = (int)jSONNode.GetInt("count", 0);  //当前邀请登录的人数
					
					view.SetInviteProgress (count, settings.inviteGift, localizationService);
				}
			}
			catch (Exception ex)
			{
				Log.Warning("Failed to load Invite count: " + json, ex.Message);
			}
		}

		//更新被邀请列表
		private void UpdateInviteFriend ()
		{
			
		}

		/// <summary>
		/// 比较版本号
		/// </summary>
		/// <param name="verA">Ver a.</param>
		/// <param name="verB">Ver b.</param>
		private int CompareVersion (string[] verA, string[] verB)
		{
			// Compares dotted versions part by part and returns the first nonzero difference.
			// "1.2.3" against "1.3.0" gives 2 - 3 = -1.
			int t = 0;

			// Versions with different numbers of parts always count as lower, so "1.2" against
			// "1.2.0" gives -1.
			if (verA.Length != verB.Length)
				return -1;

			for (int i = 0; i < verA.Length; i++) {
				t = int.Parse (verA[i]) - int.Parse (verB[i]);
				if (t != 0)
					return t;
			}

			return 0;
		}


		#endregion

		#region UI 相关的回调方法

		private void OnCancel()
		{
            audioService.Play(AudioId.NeutralButton, true);
            managedViewEvent.Dispatch("!Cancel");
		}

        private void OnInvite()
        {
			// Update Invite friend info.
            OnUpdateInviteData ();

			// Show facebook share.
			managedViewEvent.Dispatch("!ShowShare");
        }

		/// <summary>
		/// The page is changed first and the list is redrawn from the friends already loaded; no
		/// new request is made.
		/// </summary>
		private void OnNextPage()
		{
            view.PageNum ++;
            view.RefreshFriends(imageCachingService, user, facebookService.state, user.friend_send_cd);
		}

		private void OnLastPage()
		{
            view.PageNum --;
			view.RefreshFriends(imageCachingService, user, facebookService.state, user.friend_send_cd);
		}

        public void OnLoadData()
        {
            getData(1);
        }

        public void LoadDataCallback(string json)
        {
            try
            {
                RankData data = JSON.Deserialize<RankData>(json);

                // Each successful load resets the view to page 1 and replaces the whole friend
                // list.
                view.PageNum = 1;
                view.friends = new List<FriendData>(data.content);
                view.RefreshFriends(imageCachingService, user, facebookService.state, user.friend_send_cd);
            }
            catch (Exception ex)
            {
                Log.Warning("Failed to load ranking data: " + json, ex.Message);
            }
        }

        private void getData(int pageNum = 1)
        {
            // The star total sums every level entry, and stars.Count is sent as the level count.
            var stars = user.levelStars;

            int starNum = 0;

            foreach (var item in stars)
            {
                starNum += item;
            }

            if (string.IsNullOrEmpty(user.userName))
            {
                user.userName = localizationService.GetText("common_new_defaultname");
            }

            // A Facebook display name, when present, takes priority over the local user name. A
            // default name is stored on the user first so the request never sends an empty name.
            pitaya.getRankList(pageNum, !string.IsNullOrEmpty(facebookService.userName) ? facebookService.userName : user.userName, user.avatar, stars.Count, starNum, LoadDataCallback);
        }

        #region 刷新input code按钮

        private void OnUpdateInviteData()
        {
            if(!isInviteDataUpdated)
            {
                isInviteDataUpdated = true;

                pitaya.getFriendList(FriendType.InvitedFriend, LoadInviteDataCallBack);
            }
        }

        public void LoadInviteDataCallBack(string json)
        {
            try
            {
                JSONNode jSONNode = JSON.Deserialize(json);

                int status = (int)jSONNode.GetInt("status", 0);

                if(status == 200)
                {
                    JSONArray jsonArray = jSONNode.GetCollection("content", null);

                    FriendData data = null;

                    // The list is cleared only on a 200 reply, so a failed request keeps the
                    // previous invited friends.
                    user.inviteFriends.Clear();

                    foreach (JSONNode item in jsonArray)
                    {
                        data = new FriendData();

                        data.fb_id = item.GetString("fb_id", null);
                        data.uid = item.GetString("uid", null);
                        data.level = (int)item.GetInt("level", 0);
                        data.stars = (int)item.GetInt("stars", 0);
                        data.name = item.GetString("name", null);

                        user.inviteFriends.Add(data);
                    }

                    updateInviteData.Dispatch();
                }
                else
                {
                    isInviteDataUpdated = false;
                }
            }
            catch (Exception ex)
            {
                Log.Warning("Failed to load Invite data: " + json, ex.Message);
            }
        }

        #endregion

		#region  search operations

		public void OnSearch()
		{
            OnUpdateInviteData();
            managedViewEvent.Dispatch("!ShowSearch");
		}

        #endregion

        public void OnInputCode()
        {
            // Users who were already invited see a notice instead of the code entry dialog.
            if(user.IsInvited())
            {
				commonConfirmContext.descLabel = localizationService.GetText("invite_tips_already_invite");
				commonConfirmContext.num = 0;
				commonConfirmContext.state = 8;
				commonConfirmContext.callback = () => {};

				managedViewEvent.Dispatch("!ShowCommonView");
            }
            else
            {
                managedViewEvent.Dispatch("!ShowInviteCode");
            }
        }

        public void OnSendHeart(IRankItemView friend)
        {
            send_heart_id = friend.data.uid;
            audioService.Play(AudioId.NeutralButton, true);

            // The send time is stored before the server answers, dated one minute in the past.
            user.friend_send_cd[send_heart_id] = DateTime.Now.AddMinutes(-1).ToString();

			pitaya.sendMail("heart", friend.data.uid, 1, OnSendHeartOK);
            missionDone.Dispatch(new MissionVO(10, 0, 1, false));
        }

        private void OnSendHeartOK(string json)
        {
            try
            {
                JSONNode jSONNode = JSON.Deserialize(json);
                int status = (int)jSONNode.GetInt("status", 0);
                if (status == 200)
                {
					commonConfirmContext.btnLabel = localizationService.GetText("common_confirm");
					commonConfirmContext.descLabel = localizationService.GetText("ranklist_sendenergy_sucess");
					commonConfirmContext.titleLabel = string.Empty;
					commonConfirmContext.callback = null;
					commonConfirmContext.state = 0;

					managedViewEvent.Dispatch("!ShowCommonView");

                    // Friend points are awarded only after the server confirms the send, then the
                    // user is saved.
                    user.friendPoint += settings.sendHeartFriendPoint;
                    view.friendPoint = user.friendPoint.ToString();

					saveUser.Dispatch(true);
                }  
            }
            catch (Exception ex)
            {
                Log.Warning("Failed to send heart: " + json, ex.Message);
            }
        }

        public void OnReceiveHeart(IRankItemView friend)
        {
            audioService.Play(AudioId.NeutralButton, true);
        }

        public void OnDeleteFriend(RankItemView friend)
        {
            // The context is reset first, because other handlers leave their own fields set on
            // this shared object.
            commonConfirmContext.Reset();

            commonConfirmContext.descLabel = localizationService.GetText("frienddelete_confirm");
            commonConfirmContext.profile = friend.picture.sprite2D;

            commonConfirmContext.callback = ConfirmDeleteFriend;

            // Holds the uid until the confirm callback runs, since ConfirmDeleteFriend takes no
            // arguments.
            currentProcessUID = friend.data.uid;

			managedViewEvent.Dispatch("!ConfirmDeleteFriend");
        }

		public void OnFacebookLogin()
		{
			commonConfirmContext.descLabel = localizationService.GetText("common_tips_facebook_unavaliable");
			commonConfirmContext.state = 5;
			commonConfirmContext.callback = null;

			managedViewEvent.Dispatch("!ShowCommonView");
		}
        /// <summary>
		/// Confirms deleting the friend.
		/// </summary>
		private void ConfirmDeleteFriend()
		{
            // The row is removed from the view before the server call, and the server's reply is
            // not handled.
            view.friendPoint = user.friendPoint.ToString();
            view.ConfirmDeleteFriend(currentProcessUID);
            audioService.Play(AudioId.NeutralButton, true);
            pitaya.deleteFriend(currentProcessUID, null);
		}

		private void UpdateLoginLabel ()
		{
			if (facebookService.state == FacebookState.LoggedIn) {
				view.RemoveFacebook ();
				// After login, the Facebook prompt is removed and the ranking is reloaded on the
				// main thread, with 0.8 passed to Loom as the timing argument.
				Loom.QueueOnMainThread (() => {
					getData ();
				}, 0.8f);
			}
		}

		#endregion
	}
}
