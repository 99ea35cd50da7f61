/*
 * Stores gacha items grouped by theme and then by item id, and draws from them by weight. Update
 * clears all caches and reloads the groups. The first call of GetGachaItemsByPoolID for a theme
 * builds its list with cumulative endPercent values and sums the weight of first-draw items, then
 * caches both. The draw and listing methods go through that cached list.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;
using UnityEngine;


namespace Alsanor.Hex4
{
    public class GachaItemDic : IGachaItemDic, IUpdateable
    {
        /// <summary>
        /// Weight scale for a theme: items whose running total would pass 10000 are left out of the
        /// list.
        /// </summary>
        private const int RATION_BASE = 10000;

        private Dictionary<int,List<IGachaItem>> _themeItemDic = new Dictionary<int, List<IGachaItem>> ();
        private Dictionary<int,Dictionary<int,IGachaItem>> _gachaItemDic = new Dictionary<int, Dictionary<int, IGachaItem>> ();

        private Dictionary<int, int> theme_rate_map = new Dictionary<int, int>();

        private Dictionary<int, List<IGachaItem>> themeItemDic
        {
            get
            {
                return _themeItemDic;
            }
        }

        private Dictionary<int, Dictionary<int, IGachaItem>> gachaItemDic
        {
            get
            {
                return _gachaItemDic;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException when either the theme or the item id is absent.
        /// </summary>
        public IGachaItem GetGachaItemByID(int themeID, int id)
        {
            return gachaItemDic [themeID][id];
        }

        /// <summary>
        /// Returns the first item whose endPercent reaches the roll; for example, ends 4000 and
        /// 9000 with roll 5000 give the second item. A roll above the last end returns null.
        /// </summary>
        public IGachaItem GetGachItemByPercent(int themeID, int percent)
        {
           
            IList<IGachaItem> gachaItems = GetGachaItemsByPoolID(themeID);
            for (int i = 0; i < gachaItems.Count; i++)
            {
                IGachaItem item = gachaItems[i];
                if (item.endPercent >= percent)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills theme_rate_map through the list builder if needed, rolls below the first-draw
        /// total, then walks only isFirst items while summing their raw weights. If the theme has
        /// no such items the roll is 0 and null is returned.
        /// </summary>
        public IGachaItem GetFirstGachItem(int themeID)
        {
            if (!theme_rate_map.ContainsKey(themeID))
            {
                GetGachaItemsByPoolID(themeID);
            }
            int percent = UnityEngine.Random.Range (0, theme_rate_map[themeID]);
			IList<IGachaItem> gachaItems = GetGachaItemsByPoolID(themeID);
            int firstNum = 0;
            for (int i = 0; i < gachaItems.Count; i++)
            {
                IGachaItem item = gachaItems[i];
                if (item.isFirst)
                {
                    firstNum += item.percent;
                    if (percent < firstNum)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public List<int> GetGachaItemIDsByPoolID(int themeID)
        {
            List<int> list = new List<int> ();
			IList<IGachaItem> gachaItems = GetGachaItemsByPoolID(themeID);
            for (int i = 0; i < gachaItems.Count; i++)
            {
                list.Add(gachaItems[i].item_id);
            }
            return list;
        }

        /// <summary>
        /// Rolls from 1 to 9999, because Range excludes its upper bound; this matches the
        /// endPercent scale.
        /// </summary>
        public int GetRandomPercent()
        {
            return UnityEngine.Random.Range(1, RATION_BASE);
        }

        public List<IGachaItem> GetGachaItemsByPoolID(int themeID)
        {
            if (themeItemDic.ContainsKey(themeID))
            {
                return themeItemDic [themeID];
            }
            int totalPercent = 0;
            int firstPlusPercent = 0;
            List<IGachaItem> itemList = new List<IGachaItem>();
			Dictionary<int, IGachaItem> gachaItemIDDic = gachaItemDic [themeID];
            IGachaItem itemData;
			// The running total counts every item, skipped ones included, in the dictionary's
			// enumeration order. For example, weights 4000, 0, 5000, 2000 keep the first item with
			// end 4000 and the third with end 9000. The fourth brings the total to 11000 and is
			// dropped, as is every later item.
			foreach (var item in gachaItemIDDic.Values) {
				itemData = item;
				totalPercent += itemData.percent;
				if (itemData.percent > 0 && totalPercent <= RATION_BASE) {
					// endPercent is written onto the stored item object itself.
					itemData.endPercent = totalPercent;
					itemList.Add (itemData);
					if (itemData.isFirst) {
						firstPlusPercent += itemData.percent;
					}
				}
			}
            // Only first-draw items that made it into the list count toward this total.
            theme_rate_map[themeID] = firstPlusPercent;
            themeItemDic [themeID] = itemList;

            return themeItemDic [themeID];
        }

        public void Update(JSONNode data)
        {
            gachaItemDic.Clear();
            themeItemDic.Clear();
            theme_rate_map.Clear();
            JSONArray itemArray = data.GetCollection("content");
            foreach (JSONNode node in itemArray)
            {
                IGachaItem item = new GachaItem();
                item.Update(node);
                AddGachaItem(item);
            }
        }

        /// <summary>
        /// A repeated item id within a theme replaces the earlier item.
        /// </summary>
        void AddGachaItem(IGachaItem gachaItem)
        {
            int theme_id = gachaItem.theme_id;
            if (gachaItemDic.ContainsKey(theme_id))
            {
				Dictionary<int, IGachaItem> dic = gachaItemDic [theme_id];
                dic[gachaItem.item_id] = gachaItem;
            }
            else
            {
                Dictionary<int, IGachaItem> dic = new Dictionary<int, IGachaItem>();
                gachaItemDic[theme_id] = dic;
                dic[gachaItem.item_id] = gachaItem;
            }
        }

        /// <summary>
        /// Removes one occurrence of each excluded id from a fresh list of the theme's ids, then
        /// shuffles that list. The cached list is not changed.
        /// </summary>
        public List<int> GetGachaRandomItemsExclude(int themeID,List<int> excludeItems)
        {
            List<int> itemList = GetGachaItemIDsByPoolID(themeID);
            for (int i = 0; i < excludeItems.Count; i++)
            {
                itemList.Remove(excludeItems[i]);
            }
            itemList.Shuffle();
            return itemList;
        }


        /// <summary>
        /// Scans every theme and returns the theme of the first matching item in dictionary order,
        /// or -1 when none matches.
        /// </summary>
        public int GetThemeIDByID(int id)
        {
            if (gachaItemDic == null)
            {
                return -1;
            }
            foreach (var item in gachaItemDic)
            {
                foreach (var item2 in item.Value)
                {
					if(item2.Value.item_id==id)
                    {
                        return item2.Value.theme_id;
                    }
                }
            }
            return -1;
        }


        /// <summary>
        /// Lists only themes whose item list has already been built and cached, not every loaded
        /// theme.
        /// </summary>
        public List<int> GetAllGachaPoolID()
        {
            List<int> pool = new List<int> ();
            pool.AddRange(themeItemDic.Keys);
            return pool;
        }
    }
}
