/*
 * Binds one boost button to the level's stage items. At registration the view's 1-based index
 * picks a stage item, and that item's skill sets the icon, label, discount badge and boost type.
 * If the index is past the list, the button stays locked. After that the label refreshes when
 * UpdateBoostsUISignal names this type, the refill overlay is checked on a throttled frame count,
 * and ShowBoostButtonDiscountSignal toggles the badge for the matching skill id.
 */
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    public class BoostButtonMediator : Alsanor.Strange.Mediators.Mediator<IBoostButtonView>
    {
        [Inject]public IUser user { get; set;}
        [Inject]public UpdateBoostsUISignal update { get; set; }
        [Inject]public FrameUpdateSignal frameUpdate { get; set; }
        [Inject]public ILevelList levelList { get; set; }
        [Inject]public ISkillDic skillDic {get;set;}
        [Inject]public ICustomLevelDic customLevelList {get;set;}
        [Inject]public ShowBoostButtonDiscountSignal showBoostDiscount {get;set;}
        bool IsShowDiscount;
        /// <summary>
        /// Stays 0 for locked buttons, so discount signals only reach buttons that resolved a
        /// skill.
        /// </summary>
        int skillId = 0;
        BoostType boostType = BoostType.None;
        /// <summary>
        /// Starts at 1 so that the first check happens on the second frame. After that it is reset
        /// to 20.
        /// </summary>
        int checkFrq = 1;


        public override void OnRegister ()
        {
            update.AddListener(OnUpdateBoost);
            frameUpdate.AddListener(this.OnFrameUpdate);
            showBoostDiscount.AddListener(ShowBoostDiscount);
            base.OnRegister();

            int index = view.index;
            var item = customLevelList.GetItemByLevel(levelList.currentLevelIndex);
            var listItem = item.stageItem;

            // Index 1 maps to stageItem[0]. With two stage items, an index of 3 locks the button.
            if (index > listItem.Count) 
            {
                view.unlocked = false;
            }
            else
            {
                var itemitem = listItem[index- 1];
                var sk = skillDic.getSkillByID(itemitem.item_id);
                BoostType type = (BoostType)sk.skill_type;
                BoostData boost = user.boosts[type];
                // Resets this boost's use count each time the button registers.
                boost.useAmount = 0;

                view.unlocked = true;
                boostType = type;
                UpdateLabel();
                view.SetIcon(sk.icon);
                // The badge needs both the discount flag and a positive rate. The text reads, for
                // example, "20%OFF".
                IsShowDiscount = sk.IsDiscount && sk.discount_rate > 0;
                skillId = sk.id;
                view.showDiscount = IsShowDiscount;
                view.discountRate = sk.discount_rate + "%OFF";
               

            }
        }

        public override void OnRemove ()
        {
            update.RemoveListener(OnUpdateBoost);
            frameUpdate.RemoveListener(this.OnFrameUpdate);
            showBoostDiscount.RemoveListener(ShowBoostDiscount);
			base.OnRemove();
        }

        void  ShowBoostDiscount (bool visible, int id)
        {
            if(id != skillId)return;
            // The signal can only hide the badge or show it again; it never shows a badge for a
            // skill that is not discounted.
            view.showDiscount = visible && IsShowDiscount;
        }

        void OnFrameUpdate (float delta)
        {

            if (boostType == BoostType.None)
                return;

             // Post-decrement lets 20 frames pass after each check, so the check runs on every
             // 21st frame.
             if(checkFrq-- > 0)
                return;

            checkFrq = 20;

            var data = user.boosts[boostType];
            // The overlay is cleared (ratio 1) when free uses exist, or when the use limit is not
            // reached and some amount is owned. In every other case the overlay is full (ratio 0).
            if(data.freeAmount > 0){
                view.refillRatio = 1;
            }else{
                if(!data.IsExceedUseLimit() && data.HasAmount()){
                    view.refillRatio = 1;
                }else if(data.IsExceedUseLimit()){
                    view.refillRatio = 0;
                }else{
                    view.refillRatio = 0;
                }
            }
        }

        void OnUpdateBoost (BoostType type)
        {
            if (boostType == BoostType.None)
                return;
            if(boostType == type )
            {
                UpdateLabel();
            }
        }

        void UpdateLabel ()
        {

            if (boostType == BoostType.None)
                return;

            BoostData boost;
            // The label defaults to "+" with the add background. An owned amount shows the number,
            // and free uses override that with "Free".
            var text = "+";
            var hasAmount = false;

            if (user.boosts.TryGetValue(boostType, out boost) && boost.amount > 0)
            {
                text = boost.amount.ToString();
                hasAmount = true;
            }
            if(boost.freeAmount > 0){
                text = "Free";
                hasAmount = true;
            }
            
            view.showAmount = hasAmount;
            view.label = text;

        }

    }
}
