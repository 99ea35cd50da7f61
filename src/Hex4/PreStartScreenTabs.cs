/*
 * Treats two NGUI toggles as exclusive tabs: the left tab shows the companion prefill content and
 * the right tab the Facebook container. Selecting a tab clears the other and turns off its own
 * collider so it cannot be pressed again.
 */
using UnityEngine;
using System.Collections.Generic;
using Alsanor.NumberUtils;
using Alsanor;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public class PreStartScreenTabs : MonoBehaviour
	{
		public UIToggle leftToggle;
		public UIToggle rightToggle;

		public UILabel prechargeLabelActive;
		private string _prechargeTitleText;
		/// <summary>
		/// Read only in OnEnable, so a new title reaches the labels the next time the object is
		/// enabled.
		/// </summary>
		public string prechargeTitleText { private get{ return _prechargeTitleText; } set{ _prechargeTitleText = value; } }
		public UILabel prechargeLabelInactive;
		
		public UILabel highscoreLabelActive;
		private string _highscoreTitleText;
		public string highscoreTitleText { private get{ return _highscoreTitleText; } set{ _highscoreTitleText = value; } }
		public UILabel highscoreLabelInactive;

		public UIWidget tabBackground;

		public FacebookContainerView fbContainer;
		public CompanionPrefillView prefillContent;

		void OnDisable()
		{
			EventDelegate.Remove (leftToggle.onChange, OnLeftToggle);
			EventDelegate.Remove (rightToggle.onChange, OnRightToggle);
		}
		
		void OnEnable()
		{
			UILabel _prechargeLabelActive = prechargeLabelActive;
			string prechargeText = prechargeTitleText;
			prechargeLabelInactive.text = prechargeText;
			_prechargeLabelActive.text = prechargeText;
			
			UILabel _highscoreLabelActive = highscoreLabelActive;
			string highscoreText = highscoreTitleText;
			highscoreLabelInactive.text = highscoreText;
			_highscoreLabelActive.text = highscoreText;
			
			// Handlers are added on enable and removed in OnDisable, so toggles only react while
			// the object is active.
			EventDelegate.Add (leftToggle.onChange, OnLeftToggle);
			EventDelegate.Add (rightToggle.onChange, OnRightToggle);
			OnToggleChanged();
		}

		private void OnToggleChanged()
		{
			if( leftToggle.value )
			{
				NGUITools.SetActive(fbContainer.gameObject, false);
				NGUITools.SetActive(prefillContent.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(fbContainer.gameObject, true);
				NGUITools.SetActive(prefillContent.gameObject, false);
			}
		}

		private void OnLeftToggle()
		{
			if(leftToggle.value)
			{
				leftToggle.GetComponent<Collider>().enabled = false;
				rightToggle.GetComponent<Collider>().enabled = true;
				rightToggle.value = false;
			}
			OnToggleChanged();
		}
		
		private void OnRightToggle()
		{
			if(rightToggle.value)
			{
				rightToggle.GetComponent<Collider>().enabled = false;
				leftToggle.GetComponent<Collider>().enabled = true;
				leftToggle.value = false;
			}
			OnToggleChanged();
		}
		
		public void SetRechargeTabVisibility(bool visible)
		{
			NGUITools.SetActive( leftToggle.gameObject, visible );
			NGUITools.SetActive( rightToggle.gameObject, visible );

			// The background height depends on whether the tab toggles are shown.
			if (visible) {
				tabBackground.height = 538;
			} else {
				tabBackground.height = 630;
			}
		}

		/// <summary>
		/// Sets the values directly and then runs the handler so collider state and content match
		/// the chosen tab.
		/// </summary>
		public void SetHighscoreTabActive()
		{
			rightToggle.value = true;
			leftToggle.value = false;
			OnRightToggle();
		}
		
		public void SetRechargeTabActive()
		{
			rightToggle.value = false;
			leftToggle.value = true;
			OnLeftToggle();
		}
	}
}
