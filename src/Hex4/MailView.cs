using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The mailbox panel of the bottom HUD. Opening it asks for the mails (onMail) and blocks the
	/// map; it lists one MailItem per mail, whose buttons come back here (receive or send a heart,
	/// take a reward, accept a friend), and on its notice tab the notices the player's level
	/// allows. The badge shows the mail count.
	/// </summary>
	public class MailView : MediatableView, IMailView
	{
		public event Action onCancel;
		public event Action onMail;
		public event Action<string> onReceiveHeartMail;
		public event Action<string, string> onSendHeartMail;
		public event Action<MailData> onReceiveAwardMail;
		public event Action onAll;
		public event Action onHide;
		public event Action onShow;
		public event Action<bool> onEnableMap;
		public event Action<MailData> onReceiveFriendAddMail;
		public event Action<INotice> onShowNoticeDetail;

		public GameObject panel;
		public UIGrid mailGrid;
		public GameObject mailItemPrefab;
		public GameObject emptyTip;
		public UILabel mailNumLabel;
		public GameObject mailNumBadge;

		public GameObject mailTab;
		public GameObject noticeTab;
		public UIGrid noticeGrid;
		/// <summary>
		/// A notice row: its first label shows the title; the row is named after the notice id.
		/// </summary>
		public GameObject noticeItemPrefab;

		private readonly List<MailItem> _items = new List<MailItem>();

		public IUser user { get; set; }
		public INoticeList noticeList { get; set; }
		public ILocalizationService localizationService { get; set; }
		public IActivityConfig activityConfig { get; set; }

		public bool isOpen
		{
			get { return panel != null && panel.activeSelf; }
		}

		public void AddItem(MailData data, IImageCachingService imageCache, IUser user)
		{
			if (mailGrid == null || mailItemPrefab == null || data == null)
			{
				return;
			}
			GameObject go = NGUITools.AddChild(mailGrid.gameObject, mailItemPrefab);
			go.name = data.mid;
			go.SetActive(true);
			MailItem item = go.GetComponent<MailItem>();
			if (item == null)
			{
				return;
			}
			item.target = this;
			item.Init(data, imageCache, user);
			_items.Add(item);
			RefreshList();
		}

		public void RemoveMail(string mid)
		{
			MailItem item = _items.Find(i => i != null && i.mid == mid);
			if (item == null)
			{
				return;
			}
			_items.Remove(item);
			NGUITools.Destroy(item.gameObject);
			RefrushMailNum(_items.Count);
			RefreshList();
		}

		public void RefrushMailNum(int num)
		{
			if (mailNumLabel != null)
			{
				mailNumLabel.text = num.ToString();
			}
			NGUITools.SetActive(mailNumBadge, num > 0);
		}

		public void Clear()
		{
			_items.Clear();
			if (mailGrid != null)
			{
				NGUITools.DestroyChildren(mailGrid.transform);
			}
			RefreshList();
		}

		/// <summary>
		/// A mail whose time ran out (MailItem's count down) leaves the list.
		/// </summary>
		public void TiemOut(MailItem item)
		{
			if (item != null)
			{
				RemoveMail(item.mid);
			}
		}

		#region Buttons

		public void OnOpen()
		{
			NGUITools.SetActive(panel, true);
			ShowMails();
			Raise(onShow);
			if (onEnableMap != null)
			{
				onEnableMap(false);
			}
			Raise(onMail);
		}

		public void OnClose()
		{
			NGUITools.SetActive(panel, false);
			Raise(onHide);
			if (onEnableMap != null)
			{
				onEnableMap(true);
			}
			Raise(onCancel);
		}

		public void OnAll()
		{
			Raise(onAll);
		}

		public void ShowMails()
		{
			NGUITools.SetActive(mailTab, true);
			NGUITools.SetActive(noticeTab, false);
		}

		/// <summary>
		/// The notice tab: one row per notice the player's level allows, newest config order.
		/// </summary>
		public void ShowNotices()
		{
			NGUITools.SetActive(mailTab, false);
			NGUITools.SetActive(noticeTab, true);
			if (noticeGrid == null || noticeItemPrefab == null || noticeList == null)
			{
				return;
			}
			NGUITools.DestroyChildren(noticeGrid.transform);
			int maxLevel = user != null ? user.maxLevelIndex : 0;
			foreach (INotice notice in noticeList.GetNoticeList(maxLevel))
			{
				GameObject row = NGUITools.AddChild(noticeGrid.gameObject, noticeItemPrefab);
				row.name = notice.id.ToString();
				row.SetActive(true);
				UILabel title = row.GetComponentInChildren<UILabel>();
				if (title != null)
				{
					title.text = localizationService != null ? localizationService.GetText(notice.title) : notice.title;
				}
			}
			noticeGrid.Reposition();
		}

		public void OnClickNotice(GameObject row)
		{
			int id;
			INotice notice;
			if (row == null || noticeList == null || !int.TryParse(row.name, out id) || !noticeList.noticeDic.TryGetValue(id, out notice))
			{
				return;
			}
			if (onShowNoticeDetail != null)
			{
				onShowNoticeDetail(notice);
			}
		}

		public void OnReceiveHeart(MailItem item)
		{
			if (item != null && onReceiveHeartMail != null)
			{
				onReceiveHeartMail(item.mid);
			}
		}

		public void OnSendHeart(MailItem item)
		{
			if (item != null && onSendHeartMail != null)
			{
				onSendHeartMail(item.mid, item.uid);
			}
		}

		public void OnReceiveAward(MailItem item)
		{
			if (item != null && onReceiveAwardMail != null)
			{
				onReceiveAwardMail(item.mailData);
			}
		}

		public void OnAddFriend(MailItem item)
		{
			if (item != null && onReceiveFriendAddMail != null)
			{
				onReceiveFriendAddMail(item.mailData);
			}
		}

		#endregion

		private void RefreshList()
		{
			if (mailGrid != null)
			{
				mailGrid.Reposition();
			}
			NGUITools.SetActive(emptyTip, _items.Count == 0);
		}

		private static void Raise(Action action)
		{
			if (action != null)
			{
				action();
			}
		}
	}
}
