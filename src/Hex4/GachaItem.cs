using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    /// <summary>
    /// One entry of the gacha config: an item of a pool (theme) with its draw weight out of
    /// 10000. endPercent is not read; GachaItemDic sets it when it builds the pool.
    /// </summary>
    public class GachaItem : IGachaItem
    {
        public int item_id { get; set; }
        public int theme_id { get; set; }
        public int percent { get; set; }
        public int endPercent { get; set; }
        /// <summary>May be drawn as the player's very first item.</summary>
        public bool isFirst { get; set; }

        public void Update(JSONNode data)
        {
            item_id = data.GetInt("item_id");
            theme_id = data.GetInt("theme_id");
            percent = data.GetInt("percent");
            // A boolean or 0/1.
            isFirst = data.GetBoolean("is_first");
        }
    }
}
