/*
 * Holds one item weighting row that links an item to two avatars, each with its own weight. Update
 * maps "id", "link_char_1", "char_1_pr", "link_char_2" and "char_2_pr" to item_id, avatar_1,
 * avatar_weight_1, avatar_2 and avatar_weight_2. It also maps "picture" to picture and
 * "char_picture" to animation_id, with integers defaulting to 0.
 */
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
    public class MP_ItemWeight : IUpdateable, IMP_ItemWeight
    {
        //道具 id
        public int item_id {
            get;
            set;
        }
        //关联avatar 1
        public int avatar_1 {
            get;
            set;
        }
        //关联avatar 1 的权重
        public int avatar_weight_1 {
            get;
            set;
        }
        //关联avatar 2
        public int avatar_2 {
            get;
            set;
        }
        //关联avatar 2 的权重
        public int avatar_weight_2 {
            get;
            set;
        }
        //图片名称索引
        public string picture {
            get;
            set;
        }
        //动作id
        public int animation_id {
            get;
            set;
        }
        public MP_ItemWeight ()
        {
        }

        //IUpdateable
        public void Update (JSONNode data)
        {
            item_id = data.GetInt ("id", 0);
            avatar_1 = data.GetInt ("link_char_1", 0);
            avatar_weight_1 = data.GetInt ("char_1_pr", 0);
            avatar_2 = data.GetInt ("link_char_2", 0);
            avatar_weight_2 = data.GetInt ("char_2_pr", 0);
            // Unlike the integer fields, picture is read without an explicit default.
            picture = data.GetString ("picture");
            animation_id = data.GetInt ("char_picture", 0);
        }
    }
}
