/*
 * One row in a friend-selection list. Init fills the name and local avatar from a FriendData and
 * picks the row's id. Selected toggles the on and off visuals only while the request button is
 * enabled. The RefreshCD coroutine enables or disables the row from the time a request was last
 * sent; while a cooldown runs it shows the time left and restarts itself every 30 seconds until
 * the interval has passed or DateTimeUtil.IsNextDay reports a new day.
 */
using UnityEngine;
using System.Collections;
using System;
using Alsanor.Utils;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    public class MFSFriendView : MonoBehaviour
    {
        //静态引用
        public GameObject on;
        public GameObject off;
        public UI2DSprite fbHead;
        public UISprite localHead;
        public UILabel nameLabel;
        public UILabel cd_time;
        public GameObject spot_on;
        public GameObject spot_off;
        public UIButton request_btn;

        public string id = "";

        
        bool _selected = false;
        /// <summary>
        /// Starts as an empty lambda, so raising the event needs no null check.
        /// </summary>
        public event Action<string,bool> onSelected = (a,b)=> { };

        /// <summary>
        /// Setting does nothing while request_btn is disabled, so a row in cooldown cannot be
        /// selected; the getter just returns the stored flag.
        /// </summary>
        public bool Selected
        {
            get { return _selected; }

            set
            {
                if (request_btn.isEnabled)
                {
                    on.SetActive(value);
                    off.SetActive(!value);

                    _selected = value;
                }
            }
        }
        // Use this for initialization
        void Awake()
        {
            ResetValues();
        }

        public void Init(FriendData data, IImageCachingService imageCache)
        {
            friendData = data;

            nameLabel.text = data.name;
            // Uses fb_id when it is present, otherwise uid.
            id = !string.IsNullOrEmpty(data.fb_id) ? data.fb_id : data.uid;
            localHead.spriteName = data.avatar.ToString();
            fbHead.sprite2D = null;
        }


        public FriendData friendData { get; set; }

        public void OnItemSelected()
        {
            DefaultButton.audioService.Play(AudioId.NeutralButtonReal);
            Selected = !Selected;
        }

        void ResetValues()
        {
            id = "";
        }

        /// <summary>
        /// The next allowed send is lastSendTime plus send_interval hours; e.g. a last send at
        /// 10:00 with interval 4 allows sending from 14:00 on.
        /// </summary>
        public IEnumerator RefreshCD(DateTime lastSendTime,int send_interval){
            DateTime now = DateTime.Now;
            var nextRefresTime = lastSendTime.AddHours(send_interval);
            var timeSpan = now - nextRefresTime;
            if(timeSpan.TotalMinutes >= 0)
            {
                
                spot_on.gameObject.SetActive(false);
                spot_off.gameObject.SetActive(true);
                request_btn.enabled = true;
                cd_time.text = "";
                Selected = false;
            }
            else if (DateTimeUtil.IsNextDay(lastSendTime, System.DateTime.Now))
            {
                spot_on.gameObject.SetActive(false);
                spot_off.gameObject.SetActive(true);
                request_btn.enabled = true;
                cd_time.text = "";
                Selected = false;
            }else{
                spot_on.gameObject.SetActive(false);
                spot_off.gameObject.SetActive(false);
                request_btn.enabled = false;
                // The remaining time is shown as H:MM, e.g. 2 h 5 min left gives "2:05";
                // TimeSpan.Hours leaves out whole days.
                timeSpan = nextRefresTime - now;
                cd_time.text = timeSpan.Hours+":"+timeSpan.Minutes.ToString("00");
                // Each pass waits 30 s and then starts a fresh coroutine, so the countdown text
                // updates twice a minute until one of the enabling branches above is taken.
                yield return new WaitForSeconds(30);
                StartCoroutine(RefreshCD(lastSendTime,send_interval));
            }
            
            yield break;
        }
	}
}
