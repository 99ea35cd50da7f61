/*
 * Mailbox screen. The mediator sets user, notice list, localization and activity config. It adds
 * mail rows with an image cache, removes rows by mail id, updates the count and clears the list.
 * The view raises events to receive or send heart mail, claim award or friend-add mail, claim all,
 * show notice details, show or hide, and toggle the map.
 */
using System;
using UnityEngine;


namespace Alsanor.Hex4
{
	public interface IMailView : Strange.Mediators.IMediatableView
	{
		event Action onCancel;
		event Action onMail;
		event Action<string> onReceiveHeartMail;
		event Action<string,string> onSendHeartMail;
		event Action<MailData> onReceiveAwardMail;
		event Action onAll;
		event Action onHide;
		event Action onShow;
		event Action<bool> onEnableMap;
		event Action<MailData> onReceiveFriendAddMail;
		event Action<INotice> onShowNoticeDetail;

		IUser user { get; set; }
		INoticeList noticeList { get; set; }
		ILocalizationService localizationService { get; set; }
		IActivityConfig activityConfig { get; set; }

		void AddItem (MailData data, IImageCachingService imageCache, IUser user);
		void RemoveMail(string mid);
		void RefrushMailNum(int num);
		void Clear();
	} 
}
