/*
 * Connects the mail view to the Pitaya server and to the player's data. OnMail, queued by
 * UpdateMail, fetches the list, turns each entry into MailData, appends reward mails stored
 * locally on the user, and fills the view. mailList holds the same entries, and every claim path
 * consults it. Heart and server reward claims send mail ids to recieveMail and, only on status
 * 200, remove the mail and apply its effect. Local rewards are applied without a server call. All
 * reward effects go through OnReceiveAwardWithConfirm.
 */
using System;
using System.Collections.Generic;
using Pitaya;
using strange.extensions.context.impl;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;
using Alsanor.Strange.Mediators;
using Pitaya.Services;

namespace Alsanor.Hex4
{
	
	public class MailMediator : Mediator<IMailView>
	{
		// Building Context
		public const  string DEFAULT_NAME = "Sumikko"; 
		/// <summary>
		/// Mirror of the rows in the view; RemoveMail's return value on this list keeps a mail's
		/// effect from being applied twice.
		/// </summary>
		private List<MailData> mailList = new List<MailData>();
		[Inject]public IUser user{get;set;}
        [Inject]public IEnergy energy { get; set; }

		[Inject]public SaveUserSignal saveUser{get;set;}

        [Inject]public IPitayaService pitaya{get;set;}

		[Inject]public IFacebookService facebookService{get;set;}

        [Inject]public IImageCachingService imageCachingService{get;set;}

        [Inject]public ICommonConfirm commonConfirmContext{get;set;}

        [Inject]public UpdateMailSignal updateMail{get;set;}

        [Inject]public ForceWorldMapDragSignal forceWorldMapDragSignal{get;set;}

        [Inject]public ILocalMailDic localMailDic { get; set; }

        [Inject]public IRewardDic rewardDic { get; set; }

        [Inject]public IBoostPurchase boostPurchase { get; set; }

        [Inject]public BuyBoostsSignal buyBoost { get; set; }

		[Inject]public IBuyBoostsEnvironment buyBoostsEnvironment{get;set;}

        [Inject]public TrackBoostSignalCrossContex trackBoostSignal { get; set; }

        [Inject]public ISkillDic skillDic{get; set;}

        [Inject]public ILevelList levelList{get; set;}

        [Inject]public ManagedViewEventSignal managedViewEvent{get;set;}
		
		[Inject]public IAudioService audioService{get; set;}
        [Inject]public ILocalizationService localizationService { get; set; }

        [Inject]public ISettings settings{get;set;}

        [Inject]public INoticeList noticeList{get;set;}
        [Inject]public IActivityConfig activityConfig { get; set; }

        /// <summary>
        /// Every handler added here is removed in OnRemove, and the updateMail listener is what
        /// starts each list fetch.
        /// </summary>
        public override void OnRegister()
		{
			view.onCancel += OnCancel;
			view.onMail += OnMail;
			view.onReceiveHeartMail += OnReceiveHeartMail;
            view.onSendHeartMail += OnSendHeartMail;
            view.onReceiveAwardMail += OnReceiveAward;
            view.onAll += OnAll;
            view.onHide += Hide;
            view.onShow += Show;
            view.onEnableMap += OnEnableMap;
            view.onReceiveFriendAddMail += OnReceiveFriendAddMail;
            view.onShowNoticeDetail += OnShowNoticeDetail;
            updateMail.AddListener(UpdateMail);

			view.noticeList = noticeList;
			view.activityConfig = activityConfig;
            view.user = user;
            view.localizationService = localizationService;
            
            base.OnRegister();
		}

		public override void OnRemove()
		{
			view.onCancel -= OnCancel;
			view.onMail -= OnMail;
			view.onReceiveHeartMail -= OnReceiveHeartMail;
            view.onSendHeartMail -= OnSendHeartMail;
            view.onAll -= OnAll;
            view.onHide -= Hide;
            view.onShow -= Show;
            view.onEnableMap -= OnEnableMap;
            view.onReceiveAwardMail -= OnReceiveAward;
            view.onReceiveFriendAddMail -= OnReceiveFriendAddMail;
            view.onShowNoticeDetail -= OnShowNoticeDetail;
            updateMail.RemoveListener(UpdateMail);
            base.OnRemove();
		}

		protected void Show()
		{
            audioService.Play(AudioId.MailBoxOpen,true);
		}
        
		/// <summary>
		/// Closing the mailbox saves the user, dispatching false rather than the true used after
		/// claims.
		/// </summary>
		protected void Hide()
		{
            saveUser.Dispatch(false);
            audioService.Play(AudioId.MailBoxOpen,true);
		}

		private void OnCancel()
		{
            managedViewEvent.Dispatch("!Cancel");
		}
        
        /// <summary>
        /// GetLocalMail parses each string in user.localMail, and entries with no config are
        /// skipped. An exception from any string ends the loop, so strings after it are not added
        /// while earlier ones stay in mailList.
        /// </summary>
        private void AddAllLocalMail()
        {
            List<string> mids = user.localMail;
            if (mids == null)
            {
                return;
            }
            try
            {
                foreach (string mid in mids)
                {
                    MailData data = GetLocalMail(mid);
                    if (data != null)
                    {
                        mailList.Add(data);
                    }
                }
            }
            catch (Exception)
            { 
            
            }
        }

        /// <summary>
        /// Notice id 1001 opens the check-in popup instead. Any other notice is stored on
        /// noticeList before the generic notice popup is requested.
        /// </summary>
        private void OnShowNoticeDetail(INotice notice)
        {
            if (notice.id == 1001)
            {
                managedViewEvent.Dispatch("!ShowPopupCheckIn");
                return;
            }
            noticeList.showNotice = notice;            
            managedViewEvent.Dispatch("!ShowPopupNotice");
        }

        /// <summary>
        /// Parses a local mail key of the form id&amp;time or id&amp;time&amp;num.
        /// "abc&amp;120&amp;5" gives config id "abc", time 120 and num 5, while "abc&amp;120"
        /// leaves num at 0. A key with no "&amp;" throws at strlist[1], and a non-numeric part
        /// throws from int.Parse. Returns null when either the config row or its reward is missing.
        /// The full key, not just the id, is kept as mid, so RemoveLocalMail later gets the same
        /// string the user list holds.
        /// </summary>
        private MailData GetLocalMail(string mid)
        {
            string[] strlist = mid.Split("&".ToCharArray());
            string mid2 = strlist[0];
            int time = int.Parse(strlist[1]);

            //本地奖励number 
            int num = 0;
            if (strlist.Length > 2)
            {
                num = int.Parse(strlist[2]);
            }

            LocalMailData data = localMailDic.GetMailByID(mid2);
            if (data == null)
            {
                return null;
            }
            IReward reward = rewardDic.GetItemByID(data.reward_id);
            if (reward == null)
            {
                return null;
            }
            MailData md = new MailData();
            md.local = true;
            md.mid = mid;
            md.time = time;
            md.type = "reward";
            md.desc = localizationService.GetText(data.desc_key);
            md.showName = localizationService.GetText(data.title_key);
            md.num = num;
            md.avatar = string.Empty;
            md.reward = reward;          
            return md;
        }

		/// <summary>
		/// Claims every mail in one pass. Heart, friend and non-local reward mails are joined into
		/// one comma-separated mids string for a single recieveMail call. Ask_heart mails give
		/// their senders to uids and their own ids to send_heart_mids. For heart A, ask_heart B
		/// from u1 and heart C, mids is "A,C", uids is "u1", send_heart_mids is "B" and
		/// allReceiveHeart is 2. Friend mails add ids but no energy. An empty mailList returns
		/// before any sound plays.
		/// </summary>
		private void OnAll()
		{
			if(mailList.Count == 0)
			{
				return;
			}

			int allReceiveHeart = 0;
            string mids = string.Empty;
			string uids = string.Empty;
            string send_heart_mids = string.Empty;
            List<MailData> receiveMails = new List<MailData>();
			List<MailData> sendHeartMails = new List<MailData>();
            List<MailData> rewardMails = new List<MailData>();
			for(int i = 0; i < mailList.Count; i++)
			{
				MailData mailData = mailList[i];
                if (mailData.type == "heart")
				{
					if(!string.IsNullOrEmpty(mids))
					{
						mids += ",";
					}
					mids += mailData.mid;
					allReceiveHeart += 1;
					receiveMails.Add(mailData);
				}
                else if (mailData.type == "friend")
                {
                    if (!string.IsNullOrEmpty(mids))
                    {
                        mids += ",";
                    }
                    mids += mailData.mid;
                    receiveMails.Add(mailData);
                }
				else if(mailData.type == "ask_heart")
				{
					if(!string.IsNullOrEmpty(uids))
					{
						uids += ",";
					}

                    if (!string.IsNullOrEmpty(send_heart_mids))
                    {
                        send_heart_mids += ",";
                    }
					uids += mailData.sender;
                    send_heart_mids += mailData.mid;
					sendHeartMails.Add(mailData);
				}
                else if (mailData.type == "reward")
                {
                    if (mailData.local)
                    {
                        // Local rewards are granted here right away and leave mailList as the
                        // single claim's do; the index steps back over the removed mail.
                        OnReceiveAwardWithConfirm(mailData, false);
                        RemoveMail(mailData);
                        i--;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(mids))
                        {
                            mids += ",";
                        }
                        mids += mailData.mid;
                        rewardMails.Add(mailData);
                    }
                }
			}

			if(!string.IsNullOrEmpty(mids))
			{
                // On status 200, reward mails are granted without a popup and heart and friend
                // mails are dropped from mailList. The whole view is then cleared, its count set
                // to 0, and the counted hearts become energy before saving. A non-200 status
                // changes nothing; an exception is logged and shows the network error popup.
                pitaya.recieveMail(mids, (string json)=>
				   {
						try
						{
							JSONNode result = JSON.Deserialize(json);
							int status = result.GetInt("status",0);
							if(status == 200)
							{
                                for (int i = 0; i < rewardMails.Count;i++)
                                {
                                    MailData md = rewardMails[i];
                                    OnReceiveAwardWithConfirm(md, false);
                                    RemoveMail(md);
                                }

                                for (int i = 0; i < receiveMails.Count;i++)
                                {
                                    MailData md = receiveMails[i];
                                    RemoveMail(md);
                                }

								view.Clear();
								view.RefrushMailNum(0);
								user.energy += allReceiveHeart;
								allReceiveHeart = 0;
								saveUser.Dispatch(true);
							}
						}
						catch (Exception e) 
						{
							Log.Warning("Failed to receive all data: " + json, e.Message);
                        	ShowNetworkdError();
						}				
						
				   });
			}
			
			if(!string.IsNullOrEmpty(uids))
			{
				// Sends one heart to each requesting sender. Only after 200 are the ask_heart
				// mails themselves marked received through DeleteSendHeartMail. Failures of this
				// request are only logged.
				pitaya.sendMail("heart", uids, 1, (string json) => 
				{
					try 
					{
						JSONNode result = JSON.Deserialize(json);
						int status = result.GetInt("status",0);
						if(status == 200)
						{
                            DeleteSendHeartMail(send_heart_mids, sendHeartMails);
						}
					} 
					catch (Exception e) 
					{				
						Log.Warning("Failed to receive all data: " + json, e.Message);
					}				
					
				});
			}

			// When nothing needed the server, for example when only local rewards were present,
			// the view is cleared and the user saved right away.
			if(string.IsNullOrEmpty(mids) && string.IsNullOrEmpty(uids))
			{
				view.Clear();	
				view.RefrushMailNum(0);
				saveUser.Dispatch(true);
			}
			
			audioService.Play(AudioId.MailRecive,true);
		}
        
        /// <summary>
        /// Server rewards are granted only after status 200 and only if the mail was still in
        /// mailList, so a second callback for the same mail grants nothing. Local rewards skip the
        /// server and are granted at once.
        /// </summary>
        private void OnReceiveAward(MailData mailData)
        {
            if (!mailData.local)
            {
                pitaya.recieveMail(mailData.mid,
                   (string json) => {
                       try
                       {
                           JSONNode result = JSON.Deserialize(json);
                           int status = result.GetInt("status", 0);
                           if (status == 200)
                           {
                               view.RemoveMail(mailData.mid);
                               if (RemoveMail(mailData))
                               {
                                   OnReceiveAwardWithConfirm(mailData, true);
                               }
                           }
                       }
                       catch (Exception e)
                       {
                           Log.Warning("Failed to OnReceiveMail " + json, e.Message);
                           ShowNetworkdError();
                       }
                   });
            }
            else
            {
                OnReceiveAwardWithConfirm(mailData, true);
                view.RemoveMail(mailData.mid);
                RemoveMail(mailData);
            }
        }

        /// <summary>
        /// Fills the shared confirm context with the localized text and state before asking for the
        /// common view.
        /// </summary>
        private void ShowNetworkdError()
        {
            commonConfirmContext.descLabel = localizationService.GetText("network_connect_fail");
            commonConfirmContext.state = 5;
            managedViewEvent.Dispatch("!ShowCommonView");
        }

        /// <summary>
        /// Applies one reward to the user. The amount is reward.num unless a local mail carries a
        /// positive num, so a local mail with num 5 and reward.num 1 grants 5. Local mails are also
        /// taken off user.localMail here. reward.type picks the target. Types 0 (currency) and 2
        /// (coins) are synced through syncEcnomicLaw under "MailR" plus the reward id. Type 1 adds
        /// energy, 4 and 5 add friendPoint, and 3 adds gacha tickets. Above 100, the type is cast
        /// to a BoostType and bought through buyBoost. Any other type grants nothing.
        /// </summary>
        private void OnReceiveAwardWithConfirm(MailData mailData,bool showConfirm)
        {
            IReward reward = mailData.reward;
            int num = reward.num;
            bool isLocal = mailData.local;
            if (isLocal)
            {
                if (mailData.num > 0)
                {
                    num = mailData.num;
                }
                user.RemoveLocalMail(mailData.mid);
            }
            int type = reward.type;
            string storeKey = "MailR" + reward.id;
            if (type == 0)
            {
                pitaya.syncEcnomicLaw(user.HandleCurrency(num), storeKey);
            }
            else if (type == 2)
            {
                pitaya.syncEcnomicLaw(user.HandleCoin(0, 0, num), storeKey);
            }
            else if (type == 1)
            {
                user.energy += num;
            }
            else if (type == 4)
            {
                user.friendPoint += num;
            }
            else if(type == 5)
            {
                user.friendPoint += num;
            }
            else if (type == 3)
            {
                user.gachaData.gachaTicket += num;
            }
            else if (type > 100)
            {
                buyBoostsEnvironment.completeHandler = null;
				boostPurchase.type = (BoostType)reward.type;
                buyBoost.Dispatch(num, false);
            }
            // Batch callers pass false and save afterwards themselves; only a single claim shows
            // the popup and saves here.
            if (!showConfirm)
            {
                return;
            }
            commonConfirmContext.Reset();
            commonConfirmContext.descLabel = localizationService.GetText(reward.desc_key);
            commonConfirmContext.icon = reward.icon;
            commonConfirmContext.num = num;
            commonConfirmContext.btnLabel = localizationService.GetText("code_ok");
            commonConfirmContext.state = 1;
            managedViewEvent.Dispatch("!ShowCommonView");
            saveUser.Dispatch(true);
        }

        /// <summary>
        /// Builds a reward tracking record for the boost; price is the skill's cost_1, or 0 when
        /// skillDic has no skill with the boost's id.
        /// </summary>
        private void AddBoostTrack(BoostType type)//无法统计 因为是在skill的回调中添加的counter
        {
            ISkill ss = skillDic.getSkillByID((int)type);
            BoostData boost = user.boosts[type];//user's boost info
            int amounts = boost.amount;
            TrackBoosts.TrackBoostData trackBoostData = new TrackBoosts.TrackBoostData
            {
                action_made = "reward",
                boost_name = type.ToString(),
                price = ss == null ? 0 : ss.cost_1,
                currency_type = "diamonds",
            };
            trackBoostSignal.Dispatch(trackBoostData);
        }

        /// <summary>
        /// The row leaves the view on 200 regardless. Energy rises by one only when the mail was
        /// found and still in mailList; a mid that GetMail cannot find gives null, which RemoveMail
        /// does not find either.
        /// </summary>
        private void OnReceiveHeartMail(string mid)
		{
            pitaya.recieveMail(mid, 
                       (string json)=>
                       {
                            try
                            {
                                JSONNode result = JSON.Deserialize(json);
                                
                                int status = result.GetInt("status",0);
                                
                                if(status == 200)
                                {
                                    view.RemoveMail(mid);

                                    if (RemoveMail(GetMail(mid)))
                                    {
                                        user.energy += 1;
                                        saveUser.Dispatch(true);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Warning("Failed to receive Mail data: " + json, e.Message);
                                ShowNetworkdError();
                            }
                       });
		}
        
        /// <summary>
        /// Sends one heart to fid, and on 200 marks the request mail mid as received so it leaves
        /// both the list and the view.
        /// </summary>
        private void OnSendHeartMail(string mid,string fid)
        {
            pitaya.sendMail("heart", fid, 1, (string json) =>
               {
                    try
                    {
                        JSONNode result = JSON.Deserialize(json);
                        int status = result.GetInt("status", 0);
                        if (status == 200)
                        {
                            List<MailData> list = new List<MailData>();
                            list.Add(GetMail(mid));
                            DeleteSendHeartMail(mid, list);
						}
                    }
                    catch (Exception e)
                    {
                        Log.Warning("Failed to send Mail data: " + json, e.Message);
                        ShowNetworkdError();
                    }
               });
        }

        /// <summary>
        /// giftJson is deserialized first, so a malformed gift string throws before anything else
        /// happens; the state 7 popup follows the removal.
        /// </summary>
        private void OnReceiveFriendAddMail(MailData mailData)
        {
            JSONNode giftObj = JSON.Deserialize(mailData.giftJson);                
            //朋友添加邀请不用服务器返回 因为数据已经保存了
            pitaya.recieveMail(mailData.mid);
            view.RemoveMail(mailData.mid);
            RemoveMail(mailData);
            commonConfirmContext.descLabel = localizationService.GetText("popup_friend_add_notice");
            commonConfirmContext.icon = "friend_illust";
            commonConfirmContext.state = 7;
            commonConfirmContext.callback = null;
            managedViewEvent.Dispatch("!ShowCommonView");        
        }

        /// <summary>
        /// mids is a single id or a comma-separated list matching send_heart_mails; on 200 each
        /// listed mail leaves both the view and mailList.
        /// </summary>
        private void DeleteSendHeartMail(string mids, List<MailData> send_heart_mails)
        {
            pitaya.recieveMail(mids,
                        (string json) =>
                        {
                            try
                            {
                                JSONNode result = JSON.Deserialize(json);
                                int status = result.GetInt("status", 0);
                                if (status == 200)
                                {
                                    for (int i = 0; i < send_heart_mails.Count; i++)
                                    {
                                        MailData mailData = send_heart_mails[i];
                                        view.RemoveMail(mailData.mid);
                                        RemoveMail(mailData);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Warning("Failed to DeleteSendHeartMail: " + json, e.Message);
                                ShowNetworkdError();
                            }
                        });
        }

		/// <summary>
		/// Linear search that returns the first mail with the id, or null.
		/// </summary>
		private MailData GetMail(string mid)
		{
			for(int i=0; i<mailList.Count; i++)
			{
				MailData mailData = mailList[i];
				if(mailData.mid == mid)
				{
					return mailData;
				}
			}
			return null;
		}
        
        /// <summary>
        /// Returns false when the mail is absent, which callers use to apply a mail's effect only
        /// once.
        /// </summary>
        private bool RemoveMail(MailData mdata)
        {
            if (mailList.Contains(mdata))
            {
                mailList.Remove(mdata);
                return true;
            }
            return false;
        }
		
		/// <summary>
		/// Requests the full list and, only on status 200, rebuilds mailList and the view from
		/// scratch. Other statuses leave both untouched, and exceptions here are only logged, with
		/// no popup.
		/// </summary>
		private void OnMail()
		{
			pitaya.getMailList(
				(string json)=>
			   {
					try
					{
						JSONNode result = JSON.Deserialize(json);
						
						int status = result.GetInt("status",0);

						if(status == 200)
						{
							mailList.Clear();
							
							JSONArray array = result.GetCollection("content");
                            MailData save = null;
                            view.Clear();
                            string type = string.Empty;
							foreach(JSONNode obj in array)
							{
                                type = obj.GetString("type", null);
                                if ("reward" == type)
                                {
                                    // Server reward mails carry only a local config id. Appending
                                    // "&0" lets GetLocalMail build the reward, and entries with no
                                    // config are skipped. The lines below then overwrite mid, time
                                    // and local with the server's values, so these mails are
                                    // claimed through the server.
                                    save = GetLocalMail(obj.GetString("local_mid","null") + "&0");
                                    if (save == null)
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    save = new MailData();
                                    save.type = type;
                                    save.opened = obj.GetBoolean("opened", false);
                                    save.sender = obj.GetString("sender", null);
                                    // name not return so give it defualt name
                                    save.name = obj.GetString("name", null);
                                    if (string.IsNullOrEmpty(save.name))
                                    {
                                        save.name = DEFAULT_NAME;	
                                    }							
                                    save.showName = GetNameByMailType(save.type, save.name);
                                    save.desc = GetDescByType(save.type, save.name);
                                    save.avatar = obj.GetString("avatar", null);
                                    save.num = obj.GetInt("num", 0);
                                    // This default gift is the string OnReceiveFriendAddMail
                                    // deserializes when the server sends none.
                                    save.giftJson = obj.GetString("gift", "{\"type\":0,\"amount\":0}");
                                }
                                
                                save.type = type;
                                save.local = false;
                                save.mid = obj.GetString("mid", null);
								save.time = obj.GetInt("time",0);
								
								mailList.Add(save);
							}

                            // Local mails go after all server mails, and the view receives every
                            // entry in that order.
                            AddAllLocalMail();
							for(int i = 0; i < mailList.Count; i++)	
							{
                                save = mailList[i];
								view.AddItem(save, imageCachingService,user);
							}

							view.RefrushMailNum(mailList.Count);
						}
					} 
					catch (Exception e) 
					{
						Log.Warning("Failed to load Mail data: " + json, e.Message);
					}
				});
		}

        private bool isFirstUpdate = true;
        /// <summary>
        /// Queues OnMail through Loom.QueueOnMainThread, with 0.3 on the first signal and 0.2 on
        /// every later one.
        /// </summary>
        private void UpdateMail()
        {
            if (isFirstUpdate)
            {
                Loom.QueueOnMainThread(OnMail, 0.3f);
            }
            else
            {
                Loom.QueueOnMainThread(OnMail, 0.2f);
            }
            isFirstUpdate = false;
        }

		/// <summary>
		/// Friend and reward mails show the system title; every other type shows the sender's name.
		/// </summary>
		private string GetNameByMailType(string type, string name)
		{            
			switch (type)
			{
			case "friend":
				return localizationService.GetText("mail_system_title");
			case "reward":
				return localizationService.GetText("mail_system_title");
			default:
				return name;
			}
		}

		/// <summary>
		/// Only the friend text is formatted with the sender name; types without a case get an
		/// empty description.
		/// </summary>
		private string GetDescByType(string type,string name)
		{
			if(type == "ask_heart")
			{
                return localizationService.GetText("mailbox_askenergy");
			}
			else if(type == "heart")
			{
				return localizationService.GetText("mailbox_getenergy");
			}
            else if (type == "friend")
            {
                return localizationService.GetText("mail_addfriend_desc", name);
            }
			return string.Empty;
		}
	
        /// <summary>
        /// Forwards the view's flag with "Mail" as the source tag.
        /// </summary>
        private void OnEnableMap(bool value)
        {
            forceWorldMapDragSignal.Dispatch(value, "Mail");
        }
	}
}
