/*
 * Holds one recipe row: an avatar and animation, a background, a weight, a prize with a selection
 * limit, and a '|'-separated list of required item ids. Update copies "id", "item_id", "char_pr",
 * "package", "package_limit", "picture", "char_id", "background" and "des" into recipe_id,
 * item_ids, recipe_weight, prize_id, prize_limit, aninamtion_id, avatar_id, bg and desc. Integers
 * default to 0.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    public class MP_RecipeWeight : IUpdateable,IMP_RecipeWeight
    {
        //动物头像 recipe id
        public int recipe_id {
            get;
            set;
        }
        //道具 list item id
        public string item_ids {
            get;
            set;
        }
        //recipe 的权重
        public int recipe_weight {
            get;
            set;
        }
        //奖励 prize id
        public int prize_id {
            get;
            set;
        }
        //奖励 prize 被选出的次数限制
        public int prize_limit {
            get;
            set;
        }
        //动物头像 link 的 animation id
        public int aninamtion_id {
            get;
            set;
        }
        //动物头像 link 的 avatar id
        public int avatar_id {
            get;
            set;
        }
        //背景 id
        public int bg {
            get;
            set;
        }
        public string desc {
            get;
            set;
        }

        List<int> itemIDs;

        public List<int> GetItemIDs()
        {
            // The ids are parsed once and cached. Pieces are trimmed and empty ones skipped, so
            // "2|5|" gives [2, 5]. The cache reflects item_ids as it was at the first call, and a
            // non-numeric piece makes int.Parse throw FormatException.
            if (itemIDs == null)
            {
                string[] arr = item_ids.Split('|');
                itemIDs = new List<int>();
                for (int i = 0; i < arr.Length; i++)
                {
                    string str = arr[i];
                    str = str.Trim();
                    if (str != string.Empty)
                    {
                        itemIDs.Add(int.Parse(str));
                    }
                }
            }

            return itemIDs;
        }

        //IUpdateable
        public void Update (JSONNode data)
        {
            recipe_id = data.GetInt ("id", 0);
            item_ids = data.GetString("item_id");
            recipe_weight = data.GetInt ("char_pr", 0);
            prize_id = data.GetInt ("package", 0);
            prize_limit = data.GetInt ("package_limit", 0);
            aninamtion_id = data.GetInt ("picture", 0);
            avatar_id = data.GetInt ("char_id", 0);
            bg = data.GetInt ("background", 0);
            desc = data.GetString ("des");
        }
    }
}
