/*
 * Indexes item weight rows from a JSON "content" array by item_id. Update clears the index before
 * each reparse, and a later row with the same id replaces the earlier one.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
    public class MP_ItemWeightDic : IUpdateable,IMP_ItemWeightDic
    {
        private Dictionary<int, IMP_ItemWeight> _itemWeightDic = new Dictionary<int, IMP_ItemWeight>();
        public MP_ItemWeightDic ()
        {
        }
        //IMP_ItemWeightDic
        public Dictionary<int, IMP_ItemWeight> itemWeightDic {
            get {
                // Exposes the stored dictionary itself, not a copy.
                return _itemWeightDic;
            }
        }
        public IMP_ItemWeight GetItemWeight(int id)
        {
            // Throws KeyNotFoundException for an id that was not loaded.
            return itemWeightDic[id];
        }
        //IUpdateable
        public void Update (JSONNode data)
        {
            itemWeightDic.Clear();

            JSONArray content = data.GetCollection ("content", null);
            foreach (JSONNode lv in content) {
                IMP_ItemWeight weight = new MP_ItemWeight ();
                weight.Update (lv);
                itemWeightDic[weight.item_id] = weight;
            }
        }
    }
}
