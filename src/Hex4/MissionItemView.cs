/*
 * Shows one mission row. The stored value is split into a claim stage and a progress count, which
 * drive the labels, the progress bar and the claim button. OnGetAward passes the row's mission and
 * reward to the getAward callback.
 */
using UnityEngine;
using System;

namespace Alsanor.Hex4
{
    public class MissionItemView : MonoBehaviour
    {

        public UISprite itemIcon;

        public UILabel num;
        public UILabel desc;
        public UILabel goalLabel;

        public UISprite overSprite;
        public UISprite itemBg;
        public UISprite iconBg;
        public UISprite progress;

        public GameObject getBt;

        public Action<IMissionConfig, IReward> getAward;

        IReward reward;

        IMissionConfig missionConfigs;

        public void SetMissionInfo(IMissionConfig missionConfigs, int missionData, IReward reward, string goal_title)
        {
            this.reward = reward;
            this.missionConfigs = missionConfigs;

            // The stage is the thousands part and progress is the rest. For example, 1007 with
            // goalPara1 10 gives stage 1, the label "7/10" and a fill of 0.7. Stage 0 shows the
            // bar, any nonzero stage shows overSprite, and only stage 1 shows the claim button.
            int hasGet = missionData / 1000;
            int number = missionData % 1000;

            desc.text = missionConfigs.missionName;

            num.text = "x" + reward.num;

            itemIcon.spriteName = reward.icon;

            goalLabel.text = "" + number + "/" + missionConfigs.goalPara1;
            progress.fillAmount = (float)number / (float)missionConfigs.goalPara1;

            progress.transform.parent.gameObject.SetActive(hasGet == 0);
            overSprite.gameObject.SetActive(hasGet != 0);

            getBt.gameObject.SetActive(hasGet == 1);

            itemBg.spriteName = hasGet != 0 ? "mission_item_bg" : "friend_text_bg";

            string icon = reward.icon;
            // The reward icon name picks the background; names are matched exactly, case included.
            switch (icon)
            {
                case "hud_d_icon":
                    iconBg.spriteName = "bg_y";
                    break;
                case "hud_H_icon":
                    iconBg.spriteName = "bg_p";
                    break;
                default:
                    iconBg.spriteName = "bg_b";
                    break;
            }
        }

        public void OnGetAward()
        {
            // With no callback set, a tap plays no sound and does nothing.
            if (getAward != null)
            {
                DefaultButton.audioService.Play(AudioId.NeutralButtonReal);
                getAward(missionConfigs, reward);
            }
        }
    }
}
