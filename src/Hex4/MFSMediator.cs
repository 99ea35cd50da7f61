/*
 * Mediator for the friend-request screen. RefreshView sets localized texts chosen by mfs.type and
 * asks the pitaya service for the full friend list. LoadAllDataCallBack parses the JSON reply into
 * user.allFriends, hands the list and the stored request cooldowns to the view, and raises a
 * no-friends dialog when the list ends up empty. The view reports new cooldowns through
 * onRecoardRequestCD, which are merged into the user and saved; onSend joins the selected ids,
 * sends one ask_heart mail to all of them and closes.
 */
using Alsanor.Hex4;
using System.Collections.Generic;
using Pitaya.Services;
using Alsanor.Foundation.Json;
using System;
namespace Alsanor.Hex4

{
    public class MFSMediator : ManagedMediator<IMFSView>
    {
        bool isFriendDataUpdated;

        const string TYPE_ASK = "ask";
        const string TYPE_SEND = "send";
        const string TYPE_INVITE = "invite";

        [Inject]
        public IMFS mfs { get; set; }

		[Inject]
		public IPitayaService pitaya { get; set; }

        [Inject]
		public IUser user {get;set;}

        [Inject]
		public IImageCachingService imageCachingService {get; set;}

        [Inject]
		public ICommonConfirm commonConfirmContext {get; set;}       

        [Inject]
		public ISettings settings {get; set;}

        [Inject]
        public SaveUserSignal saveUser {get; set;}

        protected override void WireUp()
        {
            view.onSend += OnSend;
            view.onClose += OnClose;
            view.onRecoardRequestCD += OnRecorRequestCD;
        }


        protected override void TearDown()
        {
            view.onSend -= OnSend;
            view.onClose -= OnClose;
            view.onRecoardRequestCD -= OnRecorRequestCD;
        }





        public override void RefreshView()
        {
            // Keys are built from mfs.type; e.g. type "send_heart" gives title key
            // "ui_mfs_title_send_heart" and button key "ui_mfs_button_send".
            view.titleText = localizationService.GetText("ui_mfs_title_" + mfs.type);
            view.askText = localizationService.GetText("ui_mfs_button_" + GetButtonType(mfs.type));
            view.selectAllText = localizationService.GetText("button_selectall");

            view.Refresh();

            OnFriendDataUpdated();
        }


        void OnFriendDataUpdated()
        {
            isFriendDataUpdated = true;
            pitaya.getFriendList(FriendType.AllFriend, LoadAllDataCallBack);
        }


        /// <summary>
        /// The list is replaced only when status is 200; a missing status reads as 0. On any other
        /// status the previous list is kept. Either way UpdateItemList runs, so the view shows
        /// whatever list the user currently holds.
        /// </summary>
        public void LoadAllDataCallBack(string json)
        {
            try
            {
                var result = JSON.Deserialize(json);

                var status = result.GetInt("status", 0);
                if (status == 200)
                {
                    var conData = result.GetCollection("content");

                    FriendData data = null;
                    // Cleared in place before refilling, so anything holding this same list
                    // instance sees the new contents.
                    user.allFriends.Clear();
                    foreach (var jNode in conData)
                    {


                        data = new FriendData();
                        data.fb_id = jNode.GetString("fb_id");
                        data.uid = jNode.GetString("uid");
                        data.level = jNode.GetInt("level");
                        data.stars = jNode.GetInt("stars");
                        data.name = jNode.GetString("name");
                        data.avatar = jNode.GetInt("avatar");

                        user.allFriends.Add(data);

                    }

                }
                else
                {
                    isFriendDataUpdated = false;
                }
            }
            catch (Exception exc)
            {
                // The exception is logged and not rethrown, so the view update and the empty-list
                // check below still run.
                Log.Warning("Failed to load friend data: " + json, exc.Message);
            }

            UpdateItemList();

            if (user.allFriends == null || user.allFriends.Count == 0)
            {
                ShowCommonView();
            }
        }


        /// <summary>
        /// Shown only while this screen is visible, so a reply that arrives after the screen has
        /// closed raises no dialog; the dialog's button dispatches CMD_FORCE_SHOW_RANK.
        /// </summary>
        void ShowCommonView()
        {
            if (_viewState == UIFlow.ViewState.Visible)
            {
                commonConfirmContext.btnLabel = localizationService.GetText("MFS_nofriends_button");
                commonConfirmContext.descLabel = localizationService.GetText("MFS_nofriends_desc");
                commonConfirmContext.titleLabel = "";
                commonConfirmContext.callback = () =>
                {
                    GotoFrinkRank();
                };
                commonConfirmContext.state = CommonConfirmView.State.BlueButton;
                managedViewEvent.Dispatch(CMD_SHOW_COMMON_VIEW);
            }
        }

        void GotoFrinkRank()
        {
            managedViewEvent.Dispatch(CMD_FORCE_SHOW_RANK);
        }

        void ShowTestData()
        {
            user.allFriends.Clear();
            if ((user.allFriends == null || user.allFriends.Count == 0))
            {

                FriendData data = null;
                for (int i = 0; i < 42; i++)
                {
                    data = new FriendData();
                    data.fb_id = (i + 1).ToString();
                    data.uid = (i * 3 + 1).ToString();
                    data.level = i * 2 + 1;
                    data.stars = i * 2 + 1;
                    data.name = "Test" + (i * 2 + 1).ToString();

                    user.allFriends.Add(data);

                }
            }

            UpdateItemList();
        }

        /// <summary>
        /// Matches by substring in the order send, invite, then ask as the fallback; a type
        /// containing both "send" and "invite" gives send.
        /// </summary>
        string GetButtonType(string type)
        {
            string result;
            if (type.Contains(TYPE_SEND))
                result = TYPE_SEND;
            else if (type.Contains(TYPE_INVITE))
                result = TYPE_INVITE;
            else
                result = TYPE_ASK;
            return result;
        }

        /// <summary>
        /// Skipped unless the screen is visible. The list is passed as is, without sorting,
        /// together with the per-friend cooldowns and the interval from settings.
        /// </summary>
        void UpdateItemList()
        {
            if (_viewState == UIFlow.ViewState.Visible)
            {
                List<FriendData> sorted_list = user.allFriends;
                view.AddFriends(
                    sorted_list,
                    imageCachingService,
                    user.friend_request_cd,
                    settings.friend_request_heart_interval            
                );
            }
        }

        /// <summary>
        /// Adds each entry from the view or overwrites an existing one, then saves the user.
        /// </summary>
        void OnRecorRequestCD(Dictionary<string,string> cd){
            foreach(var uid in cd.Keys){
                user.friend_request_cd[uid] = cd[uid];
            }
            saveUser.Dispatch(true);
        }

        /// <summary>
        /// Builds a comma-separated id list without a trailing comma; e.g. ["a","b","c"] gives
        /// "a,b,c" and an empty selection gives "". A single ask_heart mail goes to the joined ids
        /// before the screen closes.
        /// </summary>
        void OnSend(List<string> selectedFriends) 
        {
            string friendIds = "";

            int index = 0;
            foreach (var id in selectedFriends)
            {
                if (index == 0)
                {
                    friendIds = id;
                }
                else
                {
                    friendIds += "," + id;
                }
                index++;
            }
            pitaya.sendMail("ask_heart", friendIds, 1, null);

            OnClose();
            UnityLogHandler.Log("OnSend = " + friendIds);
        }

        void OnClose()
        {
			audioService.Play(AudioId.NeutralButton);
            managedViewEvent.Dispatch(_screenId + UI_EVENT_CLOSE);
        }
    }
}
