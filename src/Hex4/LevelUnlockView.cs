/*
 * Unity view for the level-unlock dialog, with four panels (start, friend-point confirm, coin
 * confirm and not-enough) that it switches between by firing Show and Hide animator triggers.
 * Button methods bound in the scene lock input for 0.4 seconds and raise the events the mediator
 * listens to. The mediator in turn pushes text through the write-only properties and calls
 * SwitchToFP, SwitchToCoin or ShowOutOf. Closing plays a hide animation and raises onCancel 0.3
 * seconds later through DelayInvoke, so the animation starts before the dialog is removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{


	public class LevelUnlockView : WireableView, ILevelUnlockView
	{
		const string ANIMATION_STATE_TRIGGER_HIDE = "Hide";
		const string ANIMATION_STATE_TRIGGER_SHOW = "Show";

		public UILabel costFPLabel;
		public UILabel costCoinLabel;
		/// <summary>
		/// Every label that shows the user's friend-point total; the totalFP setter writes the same
		/// text to each of them.
		/// </summary>
		public UILabel[] totalFPLabel;
        public UILabel confirmFPLabel;
        public UILabel confirmCoinLabel;

		public GameObject startNode;
		public GameObject fpNode;
		public GameObject coinNode;
		public GameObject outOfNode;

        public UILabel outOfTitle;
        public UILabel outOfDesc;
        

		public event Action onCancel;
		public event Action unlockWithFP;
		public event Action unlockWithCoin;
		public event Action confirUnlockWithCoin;
		public event Action confirUnlockWithFP;

		public string totalFP
		{
			set
			{
				for(int i=0; i<totalFPLabel.Length; i++)
					totalFPLabel[i].text = value;
			}
		}

		public string costCoin
		{
			set
			{
				costCoinLabel.text = value;
			}
		}

		public string costFP
		{
			set
			{
				costFPLabel.text = value;
			}
		}

        public string confirmFP
        {
            set
            {
                confirmFPLabel.text = value;
            }
        }


        public string confirmCoin
        {
            set
            {
                confirmCoinLabel.text = value;
            }
        }


		/// <summary>
		/// Hides the three secondary panels and animates the start panel in, so every dialog opens
		/// on the start panel.
		/// </summary>
		void Start()
		{
			fpNode.SetActive(false);
			coinNode.SetActive(false);
			outOfNode.SetActive(false);
			TriggerAnimation(startNode, ANIMATION_STATE_TRIGGER_SHOW);
		}

		public void OnCancel()
		{
			NGUIMask.CurrentInstance.LockUI(0.4f);
			TriggerAnimation(startNode, ANIMATION_STATE_TRIGGER_HIDE);
			StartCoroutine(DelayInvoke(onCancel, 0.3f));
		}

		public void UnlockWithFriendPoint()
		{
			NGUIMask.CurrentInstance.LockUI(0.4f);
			// These events are raised without a null check, so the mediator must be wired before
			// the buttons can be pressed.
			unlockWithFP();
		}

		public void UnlockWithCoin()
		{
			NGUIMask.CurrentInstance.LockUI(0.4f);
			unlockWithCoin();
		}

		public void ConfirmUnlockWithFriendPoint()
		{
			NGUIMask.CurrentInstance.LockUI(0.4f);
			confirUnlockWithFP();
		}

		public void ConfirUnlockWithCoin()
		{
			NGUIMask.CurrentInstance.LockUI(0.4f);
			confirUnlockWithCoin();
		}

		/// <summary>
		/// Hides oldNode, waits 0.2 s, shows newNode, waits 0.1 s and then runs showAction if one
		/// is given; the 0.3 s total fits inside the 0.4 s LockUI call that every caller makes
		/// first.
		/// </summary>
		IEnumerator<WaitForSeconds> SwitchWindow(GameObject oldNode, GameObject newNode, Action showAction)
		{
			TriggerAnimation(oldNode, ANIMATION_STATE_TRIGGER_HIDE);
			yield return new WaitForSeconds(0.2f);
			TriggerAnimation(newNode, ANIMATION_STATE_TRIGGER_SHOW);
			yield return new WaitForSeconds(0.1f);
			if (showAction != null)
			{
				showAction();
			}

		}

		/// <summary>
		/// Activates the object and clears both triggers before setting the requested one, so a
		/// trigger left pending by an earlier click cannot fire afterwards. Objects without an
		/// Animator are left untouched and are not even activated.
		/// </summary>
		void TriggerAnimation(GameObject obj, string trigger)
		{
			Animator animator = obj.GetComponent<Animator>();
			if(animator == null)
				return;

			obj.SetActive(true);
			animator.ResetTrigger(ANIMATION_STATE_TRIGGER_HIDE);
			animator.ResetTrigger(ANIMATION_STATE_TRIGGER_SHOW);
			animator.SetTrigger(trigger);
		}

		public void SwitchToFP()
		{
			NGUIMask.CurrentInstance.LockUI(0.4f);
			StartCoroutine(SwitchWindow(startNode,fpNode, null));
		}

		public void SwitchToCoin()
		{
			NGUIMask.CurrentInstance.LockUI(0.4f);
			StartCoroutine(SwitchWindow(startNode,coinNode, null));
		}
		public void SwitchToOut()
		{
			NGUIMask.CurrentInstance.LockUI(0.4f);
			StartCoroutine(SwitchWindow(startNode,outOfNode, null));
		}

		public void BackFromFP()
		{
			NGUIMask.CurrentInstance.LockUI(0.4f);
			StartCoroutine(SwitchWindow(fpNode,startNode, null));
		}

		public void BackFromCoin()
		{
			NGUIMask.CurrentInstance.LockUI(0.4f);
			StartCoroutine(SwitchWindow(coinNode,startNode, null));
		}

        public void CloseOutOf()
        {
            NGUIMask.CurrentInstance.LockUI(0.4f);
            StartCoroutine(SwitchWindow(outOfNode,startNode, null));
        }

		/// <summary>
		/// Closes the whole dialog after 0.3 s instead of returning to the start panel the way
		/// BackFromFP does.
		/// </summary>
		public void CloseFP()
		{
			NGUIMask.CurrentInstance.LockUI(0.4f);
			TriggerAnimation(fpNode, ANIMATION_STATE_TRIGGER_HIDE);
			StartCoroutine(DelayInvoke(onCancel, 0.3f));
		}

		public void CloseCoin()
		{
			NGUIMask.CurrentInstance.LockUI(0.4f);
			TriggerAnimation(coinNode, ANIMATION_STATE_TRIGGER_HIDE);
			StartCoroutine(DelayInvoke(onCancel, 0.3f));
		}

        /// <summary>
        /// The texts are set before the switch so the panel already shows them as it animates in;
        /// the switch always starts from the start panel.
        /// </summary>
        public void ShowOutOf(string title,string desc)
        {
            outOfDesc.text = desc;
            outOfTitle.text = title;
            SwitchToOut();
        }
	}

}
