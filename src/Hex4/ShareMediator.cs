using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Foundation.Json;
using Pitaya.Services;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Drives the share and invite popup ("!ShowShare"). It asks the game server how many
	/// friends the player has invited and shows that against the invite thresholds
	/// (settings.inviteGift). Each threshold reached gives one award, the friend point reward of
	/// the invite mail ("fb_friend_point"): claiming it sends that mail to the inbox, once per
	/// threshold (the claimed thresholds are kept on the device). Line and Twitter share the
	/// invite through the game server; Facebook sharing is not offered (a notice says so); the
	/// rank button opens the friends ranking ("!ShowRank").
	/// </summary>
	public class ShareMediator : ManagedMediator<IShareView>
	{
		private const string INVITE_AWARD_MAIL = "fb_friend_point";
		private const string CLAIMED_KEY = "ShareMediator.claimedInviteAwards";

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IRewardDic rewardDic { get; set; }

		[Inject]
		public ILocalMailDic localMailDic { get; set; }

		[Inject]
		public IPitayaService pitaya { get; set; }

		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public UpdateMailSignal updateMail { get; set; }

		[Inject]
		public UpdateInviteFriendDataSignal updateInviteData { get; set; }

		private int _inviteCount;

		protected override void WireUp()
		{
			view.onCancel += OnCancel;
			view.onGetNumAward += OnGetNumAward;
			view.onGetLevelAward += OnGetLevelAward;
			view.onFaceBook += OnFacebook;
			view.onLine += OnLine;
			view.onTwitter += OnTwitter;
			view.onMessage += OnMessage;
			view.onRank += OnRank;
			updateInviteData.AddListener(RequestInviteCount);
		}

		protected override void TearDown()
		{
			view.onCancel -= OnCancel;
			view.onGetNumAward -= OnGetNumAward;
			view.onGetLevelAward -= OnGetLevelAward;
			view.onFaceBook -= OnFacebook;
			view.onLine -= OnLine;
			view.onTwitter -= OnTwitter;
			view.onMessage -= OnMessage;
			view.onRank -= OnRank;
			updateInviteData.RemoveListener(RequestInviteCount);
		}

		public override void RefreshView()
		{
			audioService.Play(AudioId.MenuAppearance, true);
			view.isInviteDataOK = false;
			ShowInviteCount(0);
			RequestInviteCount();
		}

		private void RequestInviteCount()
		{
			pitaya.getInviteCount(OnInviteCount);
		}

		private void OnInviteCount(string json)
		{
			try
			{
				JSONNode result = JSON.Deserialize(json);
				if (result.GetInt("status", 0) == 200)
				{
					view.isInviteDataOK = true;
					ShowInviteCount(result.GetInt("count", 0));
				}
			}
			catch (Exception e)
			{
				Log.Warning("Failed to load invite count: " + json, e.Message);
			}
		}

		/// <summary>
		/// The bar fills towards the next threshold not yet reached (the last one once all are).
		/// </summary>
		private void ShowInviteCount(int count)
		{
			_inviteCount = count;
			List<int> thresholds = settings.inviteGift ?? new List<int>();
			int target = thresholds.Count > 0 ? thresholds[thresholds.Count - 1] : 0;
			foreach (int threshold in thresholds)
			{
				if (threshold > count)
				{
					target = threshold;
					break;
				}
			}
			view.progress = target > 0 ? (float)count / target : 0f;
			view.progressText = count + "/" + target;

			IReward reward = GetInviteReward();
			List<int> claimed = LoadClaimed();
			view.friendNumAward.Clear();
			for (int i = 0; i < thresholds.Count && reward != null; i++)
			{
				ShareAward award = new ShareAward();
				award.award = reward;
				award.num = reward.num;
				award.state = claimed.Contains(i) ? ShareAward.State.Done : (count >= thresholds[i] ? ShareAward.State.Ok : ShareAward.State.No);
				award.isDirty = true;
				view.friendNumAward.Add(award);
			}
			view.friendLevelAward.Clear();
			view.Refresh();
		}

		private void OnGetNumAward(int index)
		{
			if (index < 0 || index >= view.friendNumAward.Count || view.friendNumAward[index].state != ShareAward.State.Ok)
			{
				return;
			}
			audioService.Play(AudioId.NeutralButton, true);
			ShareAward award = view.friendNumAward[index];
			List<int> claimed = LoadClaimed();
			claimed.Add(index);
			SaveClaimed(claimed);

			user.AddLocalMail(INVITE_AWARD_MAIL);
			saveUser.Dispatch(true);
			updateMail.Dispatch();

			commonConfirmContext.Reset();
			commonConfirmContext.descLabel = localizationService.GetText(award.award.desc_key);
			commonConfirmContext.icon = award.award.icon;
			commonConfirmContext.num = award.num;
			commonConfirmContext.btnLabel = localizationService.GetText("code_ok");
			commonConfirmContext.state = CommonConfirmState.REWARD;
			managedViewEvent.Dispatch(CMD_SHOW_COMMON_VIEW);
			ShowInviteCount(_inviteCount);
		}

		/// <summary>
		/// No level awards are configured, so there is nothing to claim.
		/// </summary>
		private void OnGetLevelAward(int index)
		{
		}

		private void OnFacebook()
		{
			audioService.Play(AudioId.NeutralButton, true);
			commonConfirmContext.Reset();
			commonConfirmContext.descLabel = localizationService.GetText("common_tips_facebook_unavaliable");
			commonConfirmContext.state = CommonConfirmState.ConfirmOnly;
			managedViewEvent.Dispatch(CMD_SHOW_COMMON_VIEW);
		}

		private void OnLine()
		{
			audioService.Play(AudioId.NeutralButton, true);
			pitaya.inviteShare(SocialType.Line);
		}

		private void OnTwitter()
		{
			audioService.Play(AudioId.NeutralButton, true);
			pitaya.inviteShare(SocialType.Twitter);
		}

		/// <summary>
		/// Shares the invite without a network: the server hands out the plain invite text.
		/// </summary>
		private void OnMessage()
		{
			audioService.Play(AudioId.NeutralButton, true);
			pitaya.inviteShare(SocialType.None);
		}

		private void OnRank()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch("!ShowRank");
		}

		private void OnCancel()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch(UI_EVENT_CANCEL);
		}

		private IReward GetInviteReward()
		{
			LocalMailData mail = localMailDic.GetMailByID(INVITE_AWARD_MAIL);
			return mail != null ? rewardDic.GetItemByID(mail.reward_id) : null;
		}

		private static List<int> LoadClaimed()
		{
			List<int> claimed = new List<int>();
			foreach (string part in PlayerPrefs.GetString(CLAIMED_KEY, string.Empty).Split(','))
			{
				int index;
				if (int.TryParse(part, out index) && !claimed.Contains(index))
				{
					claimed.Add(index);
				}
			}
			return claimed;
		}

		private static void SaveClaimed(List<int> claimed)
		{
			PlayerPrefs.SetString(CLAIMED_KEY, string.Join(",", claimed));
		}
	}
}
