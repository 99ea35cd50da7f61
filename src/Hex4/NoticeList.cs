using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The notices of the "notice_config" config ("content" rows), keyed by id. A notice is
	/// available while now (local time) is inside its start_time..over_time window, and for a
	/// player whose max level is at least its unlock_level and, when lock_level is above 0, below
	/// lock_level. Notices marked "pop_up" open by themselves on the world map unless the player
	/// ticked "don't show again" today (the skip list that PopupNoticeView saves under the
	/// POPUP_NOTICE player pref as "dayOfYear?id?id").
	/// </summary>
	public class NoticeList : INoticeList
	{
		public const string SKIP_LIST_PREF = "POPUP_NOTICE";

		private readonly Dictionary<int, INotice> _noticeDic = new Dictionary<int, INotice>();
		private readonly Dictionary<int, bool> _configPopUp = new Dictionary<int, bool>();
		private readonly List<int> _skipList = new List<int>();

		public INotice showNotice { get; set; }

		/// <summary>
		/// Whether a notice is waiting to pop up; unlock_level is the lowest level at which one
		/// does.
		/// </summary>
		public bool pop_up { get; set; }

		public int unlock_level { get; set; }

		public Dictionary<int, INotice> noticeDic
		{
			get { return _noticeDic; }
		}

		public ILocalizationService localizationService { get; set; }

		public List<int> skipList
		{
			get { return _skipList; }
		}

		/// <summary>
		/// Update needs localizationService set: titles and contents become their texts.
		/// </summary>
		public void Update(JSONNode data)
		{
			_noticeDic.Clear();
			_configPopUp.Clear();
			showNotice = null;
			LoadSkipList();

			JSONArray content = data.GetCollection("content", null);
			if (content != null)
			{
				foreach (JSONNode node in content)
				{
					INotice notice = new Notice();
					notice.Update(node);
					notice.title = localizationService.GetText(notice.title);
					notice.content = localizationService.GetText(notice.content);
					// A repeated id replaces the earlier row.
					_noticeDic[notice.id] = notice;
					_configPopUp[notice.id] = notice.pop_up;
				}
			}

			pop_up = false;
			unlock_level = 0;
			foreach (INotice notice in _noticeDic.Values)
			{
				if (_configPopUp[notice.id] && IsInTime(notice) && !_skipList.Contains(notice.id))
				{
					unlock_level = pop_up ? Math.Min(unlock_level, notice.unlock_level) : notice.unlock_level;
					pop_up = true;
				}
			}
		}

		/// <summary>
		/// The notices inside their time window, by order then id.
		/// </summary>
		public List<INotice> GetAvailableNotice()
		{
			List<INotice> result = new List<INotice>();
			foreach (INotice notice in _noticeDic.Values)
			{
				if (IsInTime(notice))
				{
					result.Add(notice);
				}
			}
			result.Sort(CompareNotices);
			return result;
		}

		/// <summary>
		/// The available notices a player with maxLevel sees, by order then id.
		/// </summary>
		public List<INotice> GetNoticeList(int maxLevel)
		{
			List<INotice> result = new List<INotice>();
			foreach (INotice notice in GetAvailableNotice())
			{
				if (IsForLevel(notice, maxLevel))
				{
					result.Add(notice);
				}
			}
			return result;
		}

		/// <summary>
		/// Marks as pop-up exactly the notices that the config marks so, that the player with
		/// maxLevel sees and that are not skipped today; the popup view then shows those.
		/// </summary>
		public void CheckByLevel(int maxLevel)
		{
			foreach (INotice notice in _noticeDic.Values)
			{
				bool configPopUp;
				_configPopUp.TryGetValue(notice.id, out configPopUp);
				notice.pop_up = configPopUp && IsInTime(notice) && IsForLevel(notice, maxLevel) && !_skipList.Contains(notice.id);
			}
		}

		/// <summary>
		/// The saved skip list counts only on the day it was saved.
		/// </summary>
		private void LoadSkipList()
		{
			_skipList.Clear();
			string saved = PlayerPrefs.GetString(SKIP_LIST_PREF, string.Empty);
			if (string.IsNullOrEmpty(saved))
			{
				return;
			}
			string[] parts = saved.Split('?');
			int day;
			if (!int.TryParse(parts[0], out day) || day != DateTime.Now.DayOfYear)
			{
				return;
			}
			for (int i = 1; i < parts.Length; i++)
			{
				int id;
				if (int.TryParse(parts[i], out id) && !_skipList.Contains(id))
				{
					_skipList.Add(id);
				}
			}
		}

		private static bool IsInTime(INotice notice)
		{
			DateTime now = DateTime.Now;
			return notice.start_time <= now && now <= notice.over_time;
		}

		private static bool IsForLevel(INotice notice, int maxLevel)
		{
			return maxLevel >= notice.unlock_level && (notice.lock_level <= 0 || maxLevel < notice.lock_level);
		}

		private static int CompareNotices(INotice a, INotice b)
		{
			int result = a.order.CompareTo(b.order);
			return result != 0 ? result : a.id.CompareTo(b.id);
		}
	}
}
