/*
 * Fills one ranking row from a FriendData entry and adapts it to whether the row is the local
 * player or another friend. Init sets the labels, crowns, buttons and background tint. RefreshCD
 * is a coroutine that switches between the send-heart button and a countdown, polling every 30
 * seconds until sending is allowed. Both methods read the data stored by Init, so Init must run
 * first.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Strange.Mediators;

using Alsanor.Hex4;

namespace Alsanor.Hex4  
{ 
	public class RankItemView : MediatableView, IRankItemView
    {
        public UILabel UserName;

		public UILabel StarNum;

		public UILabel Rank;

		public UISprite pictureFrame;

        public UISprite crown1;
        public UISprite crown2;
        public UISprite crown3;

        public UISprite yes_receive;

        public UISprite not_receive;

        public UISprite fb_sprite;

        public UISprite bg_sprite;

		public UI2DSprite picture;

		public UISprite localPicture;

        public UnityEngine.GameObject receive_heart_btn;

        public UnityEngine.GameObject send_heart_btn;

        public UILabel send_heart_cd;

        public UnityEngine.GameObject delete_btn;

        public UnityEngine.GameObject selfSprite;

        [UnityEngine.HideInInspector]
        public FriendData data { get; set; }
        [UnityEngine.HideInInspector]
        public IUser user { get; set; }

        /// <summary>
        /// Kept from Init; it decides which friends get a delete button instead of a Facebook mark.
        /// </summary>
        private bool isLoginFacebook;

        public void  Init (FriendData data, IImageCachingService imageCache, IUser user, bool isLoginFacebook, string send_cd_time, int send_interval) 
        {
            this.data = data;
            this.user = user;

            // The row's GameObject is renamed to its rank number.
            base.name = data.rank.ToString();

            this.isLoginFacebook = isLoginFacebook;

			UserName.text = data.name;

			StarNum.text = data.stars.ToString ();

			Rank.text = data.rank.ToString ();

            // The numeric rank label is shown only from rank 4 onward. Ranks 1 to 3 show one of
            // the three crowns instead.
            Rank.transform.parent.gameObject.SetActive(data.rank > 3);

            if(data.rank == 1) crown1.gameObject.SetActive(true);
            else crown1.gameObject.SetActive(false);

            if(data.rank == 2) crown2.gameObject.SetActive(true);
            else crown2.gameObject.SetActive(false);

            if(data.rank == 3) crown3.gameObject.SetActive(true);
            else crown3.gameObject.SetActive(false);

            // The local player's row shows the receive-heart state, never a delete button, and a
            // tinted background.
            if(data.is_local) 
            {
                receive_heart_btn.gameObject.SetActive(true);
                yes_receive.gameObject.SetActive(this.user.recieve_heart == 1);
                not_receive.gameObject.SetActive(this.user.recieve_heart != 1);

                delete_btn.gameObject.SetActive(false);

                if(string.IsNullOrEmpty(data.fb_id)) fb_sprite.gameObject.SetActive(false);
                else fb_sprite.gameObject.SetActive(true);

                bg_sprite.color = new UnityEngine.Color(253f / 255f, 237f / 255f, 162f / 255f);

                selfSprite.SetActive(true);
            }
            else
            {
                receive_heart_btn.gameObject.SetActive(false);

                // When logged into Facebook, friends with a fb_id get the Facebook mark and cannot
                // be deleted. When logged out, every other row offers delete.
                if(isLoginFacebook)
                {
                    if(string.IsNullOrEmpty(data.fb_id))
                    {
                        delete_btn.gameObject.SetActive(true);
                        fb_sprite.gameObject.SetActive(false);
                    }
                    else
                    {
                        delete_btn.gameObject.SetActive(false);
                        fb_sprite.gameObject.SetActive(true);
                    }
                }
                else
                {
                    delete_btn.gameObject.SetActive(true);
                    fb_sprite.gameObject.SetActive(false);
                }

                bg_sprite.color = new UnityEngine.Color(1f, 1f, 1f);
                selfSprite.SetActive(false);
            }

			// The avatar number selects a local sprite. The downloaded picture is cleared so a
			// recycled row does not show an earlier avatar.
			localPicture.spriteName = data.avatar.ToString();
            picture.sprite2D = null;
		}

		#region 刷新cd

        /// <summary>
        /// A heart can be sent once lastSendTime plus send_interval hours has passed. For example,
        /// last sent at 10:00 with a 4-hour interval, a check at 12:15 shows a countdown of 1:45.
        /// </summary>
        public System.Collections.IEnumerator RefreshCD(DateTime lastSendTime, int send_interval)
        {
            if(data.is_local) 
            {
                send_heart_btn.gameObject.SetActive(false);
                send_heart_cd.gameObject.SetActive(false);
            }
            else 
            {
                DateTime now = DateTime.Now;

                DateTime nextRefresTime = lastSendTime.AddHours(send_interval);

                TimeSpan timeSpan = now - nextRefresTime;

                if(timeSpan.TotalMinutes >= 0) 
                {
                    send_heart_btn.gameObject.SetActive(true);
					send_heart_cd.gameObject.SetActive(false);
                }
                else
                {
                    send_heart_btn.gameObject.SetActive(false);
					send_heart_cd.gameObject.SetActive(true);

                    timeSpan = nextRefresTime - now;

                    // The countdown prints hours and two-digit minutes; seconds are dropped.
                    send_heart_cd.text = timeSpan.Hours + ":" + (timeSpan.Minutes).ToString("00");
                    yield return new UnityEngine.WaitForSeconds(30.0f);
                    // Instead of looping, the coroutine starts a fresh copy of itself after 30
                    // seconds. Polling stops on the run that finds the interval has passed.
                    base.StartCoroutine(RefreshCD(lastSendTime, send_interval));
                }
            }
        }


		#endregion
	}
}
