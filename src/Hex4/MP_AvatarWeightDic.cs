/*
 * Builds two indexes over avatar weight rows from a JSON "content" array: a list of rows for each
 * bg_id and a single row for each avatar_id. Update clears both before reparsing. Looking up an
 * unknown id in either index throws KeyNotFoundException through the Dictionary indexer.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
    public class MP_AvatarWeightDic : IUpdateable,IMP_AvatarWeightDic
    {
        //背景对应的可出现avatar的权重表
        private Dictionary<int, List<IMP_AvatarWeight>> avatarWeightDic = new Dictionary<int, List<IMP_AvatarWeight>>();
        //id对应weigh索引table
        private Dictionary<int, IMP_AvatarWeight> weightDic = new Dictionary<int, IMP_AvatarWeight>();
        public MP_AvatarWeightDic ()
        {
        }
        //applay by copy value
        public List<IMP_AvatarWeight> GetAvatarsOfBg(int bg_id)
        {
            List<IMP_AvatarWeight> tmp = avatarWeightDic[bg_id];
            //复制一份
            IMP_AvatarWeight[] array = new MP_AvatarWeight[tmp.Count];
            tmp.CopyTo(array);
            List<IMP_AvatarWeight> list = new List<IMP_AvatarWeight>(array);

            return list;
        }

        public IMP_AvatarWeight GetAvatarWeightByID(int id)
        {
            return weightDic[id];
        }

        public void Update (JSONNode data)
        {
            avatarWeightDic.Clear();
            weightDic.Clear();

            JSONArray content = data.GetCollection ("content", null);
            foreach (JSONNode lv in content) {
                IMP_AvatarWeight weight = new MP_AvatarWeight ();
                weight.Update (lv);
                AddItem(weight);
                // A later row with the same avatar_id replaces the earlier one in weightDic, but
                // both rows stay in their bg lists.
                weightDic[weight.avatar_id] = weight;
            }
        }

        private void AddItem(IMP_AvatarWeight item)
        {
            if (avatarWeightDic.ContainsKey(item.bg_id))
            {
            }
            else
            {
                // A bg list is created the first time its bg_id appears; rows keep the order of
                // the JSON array.
                avatarWeightDic[item.bg_id] = new List<IMP_AvatarWeight>();
            }
            avatarWeightDic[item.bg_id].Add(item);
        }
    }
}
