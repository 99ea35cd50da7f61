/*
 * Shows a panel for pre-charging a level with friends' help, plus the interface its mediator
 * drives. The mediator sets the prefill percentage and label texts, then listens to onShow, raised
 * from OnEnable, and onAskFriend, raised by AddFriends. On each update it calls
 * RefreshContentVisbility, then, only while lockedInContent is active, ResetHelpers followed by
 * AddHelper for each helper.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using UnityEngine;
using GAF;
using GAF.Core;

namespace Alsanor.Hex4
{
	public interface ICompanionPrefillView : IMediatableView
	{
		Action onShow { get; set; }

		Action onAskFriend { get; set; }

		float prefillPercentage { get; set; }

		bool FacebookStatusChanged(FacebookState state);

		void ResetHelpers();

		void AddHelper (int index, Sprite photo);

		void RefreshContentVisbility(bool isLoggedIn, bool prechargeAvailableForThisLevel);

		IMediatableView subView { get; }

		GameObject lockedInContent { get; }

		string notAvailableText { set;}

		string availableText { set;}

		UISprite fakeFriend { get; }
	}

	public class CompanionPrefillView : MediatableView, ICompanionPrefillView
	{
		public GameObject _lockedInContent;
		public GameObject _notAvailableContent;

		public UILabel _notAvailableContentText;
		public UILabel _availableContentText;

		public UISprite _fakeFriend;

		public List<GameObject> _helpers;

		private MediatableView _subView;

		public Action onShow { get; set; }

		public Action onAskFriend { get; set; }

		public float prefillPercentage { get; set; }

		public IMediatableView subView
		{
			get { return _subView; }
		}

		public GameObject lockedInContent
		{
			get { return _lockedInContent; }
		}

		public string notAvailableText
		{
			set { _notAvailableContentText.text = value; }
		}

		public string availableText
		{
			set { _availableContentText.text = value; }
		}

		public UISprite fakeFriend
		{
			get { return _fakeFriend; }
		}

		public bool FacebookStatusChanged(FacebookState state)
		{
			bool isChanged = false;

			return isChanged;
		}

		/// <summary>
		/// Each slot's label shows a cumulative share, with counter starting at 1. With
		/// prefillPercentage 0.1, three slots read 10%, 20% and 30%. Photos are also cleared and
		/// colliders re-enabled, so every slot starts out empty and clickable.
		/// </summary>
		public void ResetHelpers()
		{
			int counter = 1;

			foreach (GameObject helper in _helpers)
			{
				helper.GetComponent<Collider>().enabled = true;
				helper.GetComponentInChildren<UI2DSprite>().sprite2D = null;
				UILabel percentLable = helper.GetComponentInChildren<UILabel>();
				float percentValue = prefillPercentage* counter * 100;
				percentLable.text = percentValue.ToString() + "%";
				counter++;
			}
		}

		/// <summary>
		/// Indexes past the last slot are ignored. A filled slot gets its photo and loses its
		/// collider, so it can no longer be clicked.
		/// </summary>
		public void AddHelper (int index, Sprite photo)
		{
			if(index < _helpers.Count)
			{
				_helpers[index].GetComponentInChildren<UI2DSprite>().sprite2D = photo;
				_helpers[index].GetComponent<Collider>().enabled = false;
			}
		}

		/// <summary>
		/// Reparents the sub view under this object and centres it at the local origin.
		/// </summary>
		public void Refresh()
		{
			if(_subView != null)
			{
				_subView.gameObject.transform.parent = gameObject.transform;
				_subView.transform.localPosition = Vector3.zero;
			}
		}

		public void AddFriends()
		{
			if (onAskFriend != null)
			{
				onAskFriend();
			}
		}

		/// <summary>
		/// Fires each time the object becomes active, so the helper slots are rebuilt whenever the
		/// panel is shown.
		/// </summary>
		void OnEnable()
		{
			if (onShow != null)
			{
				onShow();
			}
		}

		/// <summary>
		/// When logged out, both panels are hidden. When logged in, exactly one of the two is
		/// shown.
		/// </summary>
		public void RefreshContentVisbility(bool isLoggedIn, bool prechargeAvailableForThisLevel)
		{
			if(isLoggedIn)
			{
				NGUITools.SetActive(_notAvailableContent, !prechargeAvailableForThisLevel);
				NGUITools.SetActive(lockedInContent, prechargeAvailableForThisLevel);
			}
			else
			{
				NGUITools.SetActive(_notAvailableContent, false);
				NGUITools.SetActive(lockedInContent, false);
			}
		}
	}
}
