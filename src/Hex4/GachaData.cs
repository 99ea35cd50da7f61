using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    /// <summary>
    /// The player's gacha state: the items drawn from each pool (theme), the pool shown now, the
    /// tickets and the credit that fills the exchange bar.
    /// </summary>
    public class GachaData
    {
        private const string POOL_ITEMS = "pool_items";
        private const string CURRENT_POOL = "currentGachaPoolID";
        private const string TICKET = "gachaTicket";
        private const string CREDIT = "gachaCredit";

        /// <summary>
        /// Item ids drawn, per pool id, each id once and in the order drawn.
        /// </summary>
        public Dictionary<int, List<int>> pool_items = new Dictionary<int, List<int>>();

        public int currentGachaPoolID { get; set; }
        public int gachaTicket { get; set; }
        public int gachaCredit { get; set; }

        public GachaData()
        {
        }

        /// <summary>
        /// False until the first item is drawn; the first draw picks from the pool's first-draw
        /// items.
        /// </summary>
        public bool hasGachaData
        {
            get { return GetAllItemNum() > 0; }
        }

        /// <summary>
        /// Adds the item to the pool's list; an item already there is not added twice.
        /// </summary>
        public void AddGachaItemOfPool(int poolID, int itemID)
        {
            List<int> items;
            if (!pool_items.TryGetValue(poolID, out items))
            {
                items = new List<int>();
                pool_items[poolID] = items;
            }
            if (!items.Contains(itemID))
            {
                items.Add(itemID);
            }
        }

        /// <summary>
        /// True when the item is in no pool yet. Asked before AddGachaItemOfPool.
        /// </summary>
        public bool IsNewItem(int itemID)
        {
            foreach (List<int> items in pool_items.Values)
            {
                if (items.Contains(itemID))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True while the pool still holds an item the player does not have.
        /// </summary>
        public bool HasNewItemOfPool(IList<IGachaItem> poolItems)
        {
            foreach (IGachaItem item in poolItems)
            {
                if (IsNewItem(item.item_id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// All item ids drawn, over all pools, each once.
        /// </summary>
        public List<int> GetAllItems()
        {
            List<int> result = new List<int>();
            foreach (List<int> items in pool_items.Values)
            {
                foreach (int itemID in items)
                {
                    if (!result.Contains(itemID))
                    {
                        result.Add(itemID);
                    }
                }
            }
            return result;
        }

        public int GetAllItemNum()
        {
            return GetAllItems().Count;
        }

        /// <summary>
        /// Reads the saved form written by Export: "pool_items" maps pool ids to lists of item
        /// ids; the pool, ticket and credit numbers are stored under their property names.
        /// </summary>
        public void Update(JSONNode data)
        {
            pool_items.Clear();
            if (data == null)
            {
                return;
            }
            JSONObject pools = data.GetDictionary(POOL_ITEMS, null);
            if (pools != null)
            {
                foreach (KeyValuePair<string, JSONNode> pair in pools)
                {
                    int poolID;
                    JSONArray items = pair.Value != null ? pair.Value.AsCollection() : null;
                    if (!int.TryParse(pair.Key, out poolID) || items == null)
                    {
                        continue;
                    }
                    foreach (JSONNode item in items)
                    {
                        AddGachaItemOfPool(poolID, item.AsInt());
                    }
                }
            }
            currentGachaPoolID = data.GetInt(CURRENT_POOL, currentGachaPoolID);
            gachaTicket = data.GetInt(TICKET, 0);
            gachaCredit = data.GetInt(CREDIT, 0);
        }

        public IDictionary<string, object> Export()
        {
            Dictionary<string, List<int>> pools = new Dictionary<string, List<int>>();
            foreach (KeyValuePair<int, List<int>> pair in pool_items)
            {
                pools[pair.Key.ToString()] = new List<int>(pair.Value);
            }
            Dictionary<string, object> result = new Dictionary<string, object>();
            result[POOL_ITEMS] = pools;
            result[CURRENT_POOL] = currentGachaPoolID;
            result[TICKET] = gachaTicket;
            result[CREDIT] = gachaCredit;
            return result;
        }
    }
}
