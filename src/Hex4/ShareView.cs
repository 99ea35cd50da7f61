using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The share and invite popup: share buttons for each network, the invite progress bar, and
	/// two rows of awards (for the number of friends invited, and for the levels invited friends
	/// reach). The mediator fills friendNumAward and friendLevelAward and calls Refresh; each
	/// ShareAwardView shows the award of its index, and tapping a claimable one raises its event.
	/// </summary>
	public class ShareView : WireableView, IShareView
	{
		public event Action onCancel;
		public event Action<int> onGetLevelAward;
		public event Action<int> onGetNumAward;
		public event Action onFaceBook;
		public event Action onLine;
		public event Action onTwitter;
		public event Action onMessage;
		public event Action onRank;

		public ShareAwardView[] numAwardViews;
		public ShareAwardView[] levelAwardViews;
		public UILabel progressLabel;
		public UISprite progressBar;
		public GameObject loadingNode;
		public GameObject contentNode;

		private readonly List<ShareAward> _friendNumAward = new List<ShareAward>();
		private readonly List<ShareAward> _friendLevelAward = new List<ShareAward>();
		private string _progressText = string.Empty;
		private float _progress;
		private bool _isInviteDataOK;

		public List<ShareAward> friendNumAward
		{
			get { return _friendNumAward; }
		}

		public List<ShareAward> friendLevelAward
		{
			get { return _friendLevelAward; }
		}

		public string progressText
		{
			get { return _progressText; }
			set
			{
				_progressText = value ?? string.Empty;
				if (progressLabel != null)
				{
					progressLabel.text = _progressText;
				}
			}
		}

		public float progress
		{
			get { return _progress; }
			set
			{
				_progress = Mathf.Clamp01(value);
				if (progressBar != null)
				{
					progressBar.fillAmount = _progress;
				}
			}
		}

		/// <summary>
		/// False while the invite data is loading: the awards are hidden behind the loading mark.
		/// </summary>
		public bool isInviteDataOK
		{
			get { return _isInviteDataOK; }
			set
			{
				_isInviteDataOK = value;
				NGUITools.SetActive(loadingNode, !value);
				NGUITools.SetActive(contentNode, value);
			}
		}

		public override void Refresh()
		{
			gameObject.SetActive(true);
			UnlockUI();
			ShowAwards(numAwardViews, _friendNumAward);
			ShowAwards(levelAwardViews, _friendLevelAward);
		}

		#region Buttons

		public void OnCancel()
		{
			Delay(onCancel);
		}

		public void OnFacebook()
		{
			Delay(onFaceBook);
		}

		public void OnLine()
		{
			Delay(onLine);
		}

		public void OnTwitter()
		{
			Delay(onTwitter);
		}

		public void OnMessage()
		{
			Delay(onMessage);
		}

		public void OnRank()
		{
			Delay(onRank);
		}

		public void OnGetNumAward(ShareAwardView awardView)
		{
			if (awardView != null && onGetNumAward != null && LockUI(0.4f))
			{
				onGetNumAward(awardView.index);
			}
		}

		public void OnGetLevelAward(ShareAwardView awardView)
		{
			if (awardView != null && onGetLevelAward != null && LockUI(0.4f))
			{
				onGetLevelAward(awardView.index);
			}
		}

		#endregion

		/// <summary>
		/// ShareAwardView.Set draws only awards marked dirty; drawn ones are marked clean.
		/// </summary>
		private static void ShowAwards(ShareAwardView[] views, List<ShareAward> awards)
		{
			for (int i = 0; views != null && i < views.Length; i++)
			{
				bool used = i < awards.Count && awards[i] != null && awards[i].award != null;
				NGUITools.SetActive(views[i].gameObject, used);
				if (used)
				{
					views[i].index = i;
					views[i].Set(awards[i], i);
					awards[i].isDirty = false;
				}
			}
		}

		private void Delay(Action action)
		{
			if (action != null && LockUI(0.4f))
			{
				StartCoroutine(DelayInvoke(action, 0f));
			}
		}
	}
}
