/*
 * Shows the check-in popup: a date range label, a row of CheckInFrame reward slots and a close
 * button that Awake hides until SetCloseEnable shows it. CloseClicked raises onClose from a
 * coroutine through DelayInvoke only when a handler is attached.
 */
using Alsanor.Strange.Mediators;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{	
	public class PopupCheckInView : WireableView, IPopupCheckInView
	{
		public event Action onClose;
		public CheckInFrame[] frameList;
        public GameObject closeGO;
        public UILabel timeLimit;

        void Awake()
        {
            closeGO.SetActive(false);
        }

        void Start()
        {
            
        }

		public void CloseClicked()
		{
            if (onClose!= null)
            {
                StartCoroutine(DelayInvoke(onClose, 0f));
            }
		}

        public void SetTimeLimit(DateTime start_time, DateTime over_time)
        {
            timeLimit.text = string.Format("{0}-{1}", start_time.ToString("yyyy/M/d"), over_time.ToString("yyyy/M/d"));
        }

		/// <summary>
		/// Frame i shows config i's reward icon and "X" count, and frames below checkInCount show
		/// their front and clear sprites, so a count of 2 marks frames 0 and 1; frameList needs at
		/// least list.Count entries.
		/// </summary>
		public void SetAwardConfig(IList<ILoginConfig> list, IRewardDic dic, int checkInCount)
		{
			if (list == null) {
				return;
			}
			for (int i = 0; i < list.Count; i++) {
				IReward reward = dic.GetItemByID(list[i].rewardID);
				frameList[i].iconSprite.spriteName = reward.icon;
				frameList[i].numLabel.text = "X"+reward.num.ToString();
				if (i < checkInCount) {
					frameList[i].frontSprite.gameObject.SetActive(true);
					frameList[i].clearAnimSprite.gameObject.SetActive(true);
				} else {
					frameList[i].frontSprite.gameObject.SetActive(false);
					frameList[i].clearAnimSprite.gameObject.SetActive(false);
				}
			}
		}

        public void SetCurrentClear(int checkInCount)
        {
            try
            {
                // The count is 1-based here, so a count of 3 starts frame 2's Animator; a count of
                // 0 or one past the array throws, and the empty catch ignores it.
                frameList[checkInCount - 1].GetComponent<Animator>().enabled = true;
            }
            catch (Exception)
            {
            }
        }

        public void SetCloseEnable()
        {
            closeGO.SetActive(true);
        }
	}
}
