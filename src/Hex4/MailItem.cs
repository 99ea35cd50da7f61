/*
 * Shows one mail row. Init copies the mail's ids and time, shows the one action button that
 * matches its type, picks between reward icon, cached profile picture and avatar sprite, and fills
 * the labels. CountDown reduces time and hands the row to its MailView through TiemOut when time
 * reaches zero.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class MailItem : MonoBehaviour
	{
        public GameObject receiveHeartBtn;
        public GameObject sendHeartBtn;

		public UILabel time_label;
        public UILabel name_label;
        public UILabel desc_label;

		public MailView target;

		public UI2DSprite fb_picture;
		public UISprite localPicture;
		public UISprite rewardPic;
        public GameObject rewardNode;
   

        public GameObject friendAddBtn;

        [HideInInspector]
        public string mid;
        [HideInInspector]
        public string uid;
        [HideInInspector]
        public int time;
		[HideInInspector]
		public	MailData mailData;

		public void Clear()
		{
			mailData = null;
            time = 0;
            uid = string.Empty;
            mid = string.Empty;
		}

        /// <summary>
        /// Hides all four buttons before showing the one for the type, so an unknown type leaves
        /// none visible.
        /// </summary>
        private void SetBtnState(string type)
        {
            receiveHeartBtn.SetActive(false);
            sendHeartBtn.SetActive(false);
			rewardNode.SetActive(false);
            friendAddBtn.SetActive(false);

			if (type == "ask_heart")
			{
				sendHeartBtn.SetActive(true);
			} 
            else if (type == "heart")
			{
				receiveHeartBtn.SetActive(true);
			}
			else if (type == "reward")
			{
				rewardNode.SetActive(true);
			}
            else if (type == "friend")
            {
                friendAddBtn.SetActive(true);
            }
		}

        public void Init(MailData data, IImageCachingService imageCache,IUser user)
		{
			mailData = data;
			mid = data.mid;
			time = data.time;
            uid = data.sender;

            SetBtnState(data.type);

			//reward or facebook picture
			if(data.reward != null)
			{
				// A reward takes precedence: both picture slots are blanked and only the reward
				// icon shows.
				fb_picture.sprite2D = null;
				localPicture.spriteName = string.Empty;
                rewardPic.spriteName = data.reward.icon;
			}
			else
			{
				// The cache is keyed by "fb" plus the sender id. When the cache has no sprite and
				// avatar is empty, localPicture keeps whatever sprite name it already had.
				UnityEngine.Sprite sprite = imageCache.GetImage("fb" + data.sender);
				rewardPic.spriteName = string.Empty;
				if (sprite != null)
				{						
					fb_picture.sprite2D = sprite;
					localPicture.spriteName = string.Empty;
				}
				else
				{
					fb_picture.sprite2D = null;		
					if(!string.IsNullOrEmpty(data.avatar))
					{
						localPicture.spriteName = data.avatar;						
					}			
				}
			}

			
			//time
			int utc = time;
			DateTime time2 = DateTimeUtil.DateTimeFromUnixTimestampSeconds(utc);
			time_label.text = DateTimeUtil.GetDateString(time2);

			//desc
			name_label.text = data.showName;
			desc_label.text = data.desc;
		}

		/// <summary>
		/// Each call lowers time by one, so time 1 becomes 0 and triggers TiemOut; a time already
		/// at or below zero triggers it without decrementing. CancelInvoke first stops any Invoke
		/// scheduled on this component.
		/// </summary>
		private void CountDown()
		{
			if(time <= 0)
			{
				CancelInvoke();
				target.TiemOut(this);
			}
			else
			{
				time--;
				if(time <= 0)
				{
					CancelInvoke();
					target.TiemOut(this);
				}
			}
		}
	}
}
