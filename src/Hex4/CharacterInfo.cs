/*
 * Describes one character read from JSON, with up to four item ids and a type derived from its id.
 * Update fills the properties; getItemsID then builds the list of nonzero item ids on its first
 * call and caches it in items. GetAvatarType and getAvatarName round the id down to a multiple of
 * CHARACTER_NUM_LIMIT, and Update stores that value as text in default_icon.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public class CharacterInfo : ICharacterInfo, IUpdateable
	{
        /// <summary>
        /// Public cache filled by getItemsID; while it is non-null it is returned as it is.
        /// </summary>
        public List<int> items;

		public string way_toget
		{
			get;
			set;
		}

		public bool visible
		{
            get;
            set;
        }
		public string desc
		{
			get;
			set;
		}
		public string desc_key
		{
			get;
			set;
		}
		public int themeID
		{
			get;
			set;
		}
		public int item_1
		{
			get;
			set;
		}
		public int item_2
		{
			get;
			set;
		}
		public int item_3
		{
			get;
			set;
		}
		public int item_4
		{
			get;
			set;
		}
		public string avatar_name
		{
			get;
			set;
		}
        public int miniChar
        {
            get;
            set;
        }
        public int id
        {
            get;set;
        }
        public int default_skill
        {
            get;set;
        }

		public string themeName
		{
			get;
			set;
		}

		public string default_icon
		{
            set;
            get;
		}
        public int auto_got_avatar_id
        {
            get;
            set;
        }
        public int unlock_level
        {
            get;set;
        }

        public List<int> getItemsID()
        {
            // After the first call the cached list is returned, even if a later Update changes
            // item_1 to item_4.
            if(items != null)
            {
                return items;
            }

            if(items == null)
            {
                items = new List<int>();
            }

            // Zero marks an empty slot, e.g. items 11, 0, 13, 0 give the list [11, 13].
            if(item_1 != 0)
            {
                items.Add(item_1);
            }

            if(item_2 != 0)
            {
                items.Add(item_2);
            }

            if(item_3 != 0)
            {
                items.Add(item_3);
            }

            if(item_4 != 0)
            {
                items.Add(item_4);
            }

            return items;
        }

        public string getAvatarName()
        {
            // Same rounding as GetAvatarType, returned as a string, e.g. id 10203 with a limit of
            // 100 gives "10200".
            int avatar_type = id / CharacterConstants.CHARACTER_NUM_LIMIT;
            avatar_type = avatar_type * CharacterConstants.CHARACTER_NUM_LIMIT;
            return avatar_type.ToString();
        }

        public int GetAvatarType()
        {
            int avatar_type = id / CharacterConstants.CHARACTER_NUM_LIMIT;
            avatar_type = avatar_type * CharacterConstants.CHARACTER_NUM_LIMIT;
            return avatar_type;
        }

        #region IUpdateable implementation

        public void Update(JSONNode data)
		{
			way_toget = data.GetString("way_toget");
            // The JSON key is spelled "visiable"; any positive value counts as visible, and zero
            // or below as hidden.
            int visible_int = data.GetInt("visiable");
            if (visible_int > 0)
            {
                visible = true;
            }
            else
            {
                visible = false;
            }
            desc_key = data.GetString("describe");
            themeID = data.GetInt("theme_type");
            item_1 = data.GetInt("item_1");
            item_2 = data.GetInt("item_2");
            item_3 = data.GetInt("item_3");
            item_4 = data.GetInt("item_4");
            avatar_name = data.GetString("avatar_name");
            miniChar = data.GetInt("minichar");
            id = data.GetInt("id");
            default_skill = data.GetInt("default_skill");
            // id must be read before this call, since the icon name is derived from it.
            int avatar_type = GetAvatarType();
            default_icon = avatar_type.ToString();
            auto_got_avatar_id = data.GetInt("auto_unlock");
            unlock_level = data.GetInt("unlock_level");
        }

        #endregion
    }
}
