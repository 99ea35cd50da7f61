/*
 * Fills one claimed-reward row: the given text goes to desc, the amount shows as "x" plus
 * reward.num, and both icon sprites use reward.icon.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class MissionRewardItem : MonoBehaviour
    {

        public UISprite itemIcon;

        public UISprite itemIconS;

        public UILabel num;
        public UILabel desc;

        public void SetRewardInfo(IReward reward,string descStr)
        {
            desc.text = descStr;
            num.text = "x" + reward.num;
            itemIcon.spriteName = reward.icon;
            itemIconS.spriteName = reward.icon;
        }
    }
}
