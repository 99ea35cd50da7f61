/*
 * Builds one level's settings from a JSON row: award and energy values, a zero-based level number,
 * three lists of item slots and optional star thresholds. Update clears and refills every list.
 * GetLevelItem reads each numbered slot during Update and resolves discounts from buffDic, so
 * buffDic and activity must be assigned before Update runs. Custem_Level_Item then reports a
 * discounted cost only while its attached activity window is open.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using UnityEngine;

namespace Alsanor.Hex4 {
	public class CustomLevel : IUpdateable, ICustomLevel
	{
        private List<Custem_Level_Item> _prepareItem = new List<Custem_Level_Item>();
        private List<Custem_Level_Item> _prepareItemRetry = new List<Custem_Level_Item>();
        private List<Custem_Level_Item> _stageItem = new List<Custem_Level_Item>();
        private List<int> _starThresholds = new List<int>();

        public int energy { get; set; }
        public string bg { get; set; }
        public int level { get; set; }
        public int maxtime { get; set; }
        public int basic_award_num { get; set; }
        public int star_3_award_num { get; set; }
        public string star_3_award_type { get; set; }

        public List<Custem_Level_Item> prepareItem
        {
            get
            {
                return _prepareItem;
            }
        }
        public List<Custem_Level_Item> prepareItemRetry
        {
            get
            {
                return _prepareItemRetry;
            }
        }
        public List<Custem_Level_Item> stageItem
        {
            get
            {
                return _stageItem;
            }
        }

        public int energy_award { get; set; }
        public int coin_award { get; set; }
        public int best_char { get; set; }
        public int first_award { get; set; }
        public int best_award { get; set; }
        public string level_target { get; set; }
        public List<int> starThresholds
        {
            get
            {
                return _starThresholds;
            }
        }
        public IBuffDic buffDic { get; set; }

        public IActivity activity { get; set; }

        //本次关卡出现boss的名字
        public string bossName { get; set; }
        public string basic_award_type { get; set; }

		/// <summary>
		/// Reads the four keys of one numbered slot. For example, index 11 reads item11_cost,
		/// item11_id, item11_name and costtype_11. The activity and a discount rate are attached
		/// only when the id is positive and the buff found for it has a rate above zero; otherwise
		/// item_cost stays the raw value.
		/// </summary>
		private Custem_Level_Item GetLevelItem(JSONNode data, int index)
        {
            string itemCostKey = "item" + index + "_cost";
            string itemIDKey = "item" + index + "_id";
            string itemNameKey = "item" + index + "_name";
            string costTypeKey = "costtype_" + index;


			Custem_Level_Item item = new Custem_Level_Item ();
			item.item_cost=data.GetInt(itemCostKey);
            item.item_id=data.GetInt(itemIDKey);
			if (item.item_id > 0) {
				IBuff buff = buffDic.getBuffById (item.item_id);
				if (buff != null && buff.discount_rate > 0) {
					item.activity = activity;
					item.item_cost_discount_rate = buff.discount_rate;
				}
			}
			item.item_name=data.GetString(itemNameKey);
			item.costtype=data.GetInt(costTypeKey);
			return item;
        }

        public void Update(JSONNode data)
        {
            starThresholds.Clear();

            star_3_award_type = data.GetString("3staraward_type");
            star_3_award_num = data.GetInt("3staraward_num");
            basic_award_type = data.GetString("basicaward_type");
            basic_award_num = data.GetInt("basicaward_num");

            coin_award = data.GetInt("coin_award");
            best_char = data.GetInt("best_char");
            first_award = data.GetInt("first_award");
            best_award = data.GetInt("best_award");
            energy_award = data.GetInt("energy_award");
            energy = data.GetInt("energy");
            bg = data.GetString("background");
            // numid is one-based in the data and stored zero-based, so numid 1 becomes level 0.
            // CustomLevelDic keys its dictionary on this value.
            level = data.GetInt("numid");
            level -= 1;
            maxtime = data.GetInt("maxtime");
            level_target = data.GetString("targettype");
            prepareItem.Clear();
            prepareItemRetry.Clear();
            stageItem.Clear();

            bossName = data.GetString("bossname");
            Custem_Level_Item item = null;
            // Slots 1 to 4 form the pre-level list. Slots without a positive id are left out, so
            // the list may hold fewer than four items.
            for (int i = 1; i <= 4; i++)
            {
                item = GetLevelItem(data, i);
                if (item.item_id > 0)
                {
                    prepareItem.Add(item);
                }
            }

            // The retry list takes slots 11 and 12 and then slot 3 again, so slot 3 can appear in
            // both lists as separate item objects.
            for (int i = 11; i <= 12; i++)
            {
                item = GetLevelItem(data, i);
                if (item.item_id > 0)
                {
                    prepareItemRetry.Add(item);
                }
            }

            item = GetLevelItem(data, 3);
            if (item.item_id > 0)
            {
                prepareItemRetry.Add(item);
            }

            // Slots 5 to 8 read only the id; cost, name and discount are not filled for stage
            // items.
            for (int i = 5; i <= 8; i++)
            {
                string itemIDKey = "item" + i + "_id";
                item = new Custem_Level_Item();
                item.item_id=data.GetInt(itemIDKey);
                if (item.item_id > 0)
                {
                    stageItem.Add(item);
                }
            }

            //星级分数
            int star_1 = data.GetInt("star1");
            // Thresholds are stored only when star1 is positive, and then as three entries in
            // star1, star2, star3 order. Otherwise the list stays empty, which CustomLevelDic
            // treats as no star data.
            if (star_1 > 0)
            {
                //有星级分数的关卡
                starThresholds.Add(data.GetInt("star1"));
                starThresholds.Add(data.GetInt("star2"));
                starThresholds.Add(data.GetInt("star3"));
            }
		}
	}

    public class Custem_Level_Item
    {
        public IActivity activity { get; set; }

        public int item_id { get; set; }
        /// <summary>
        /// True only while the attached activity has started and not yet ended, with both bounds
        /// compared strictly against local time. With no activity attached it is false.
        /// </summary>
        public bool IsDiscount
        {
            get
            {
                DateTime date = DateTime.Now;
                if (activity != null)
                {
                    if (activity.start_time < date && activity.over_time > date)
                    {
                        return true;
                    }
                }
                
                return false;
            }
        }

        private int _item_cost = 0;
        /// <summary>
        /// While IsDiscount holds, returns the stored cost reduced by the discount percent; for
        /// example, cost 200 at rate 25 gives 200 * 75 / 100 = 150. The setter stores the
        /// undiscounted value.
        /// </summary>
        public int item_cost {
            get
            {
                if (IsDiscount)
                {
                   return Mathf.CeilToInt( _item_cost * (100- item_cost_discount_rate) / 100);
                }
                return _item_cost;
            }
            set
            {
                _item_cost = value;
            }
        }
        /// <summary>
        /// Percent taken off item_cost, copied by GetLevelItem from the buff's discount_rate.
        /// </summary>
        public int item_cost_discount_rate { get; set; }
        public string item_name { get; set; }
        public int num { get; set; }
        public int rare { get; set; }
        public string item_icon { get; set; }
        public string item_desc { get; set; }

        public int costtype { get; set; }
        public string tracking_name { get; set; }
    }
}
