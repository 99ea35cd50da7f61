/*
 * Keeps a player's avatars as a two-level map, avatar type to avatar ID to owned item IDs, plus
 * the ID of the avatar used in fights. Update and Export move only the fight avatar in and out as
 * string key-value pairs. The avatar map is filled by UpdateAvatarItems from the gacha pools and
 * by AddAvatarByID, and the query methods read it. Several methods find the type bucket by
 * rounding an avatar ID down with GetAvatarType.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    public class AvatarData
    {
        private const string AVATAR_ITEMS_PAIR = "AVATAR_ITEMS_PAIR";

        private const string CURRENT_FIGHT_AVATAR = "CURRENT_FIGHT_AVATAR";

        /// <summary>
        /// Outer keys are type values; an inner list can be empty when AddAvatarByID added the
        /// avatar without items.
        /// </summary>
        public Dictionary<int, Dictionary<int, List<int>>> avatar_items
                            = new Dictionary<int, Dictionary<int, List<int>>>(); //avatar_type : avatar_id : item_ids

        public int currentFightAvatarID = CharacterConstants.CHARACTER_DEFAULT_ID_PENGUIN;

        public AvatarData()
        {
        }

        public void Update(JSONNode data)
        {
            // A missing key keeps the current value; throws when the value is not an integer,
            // because int.Parse gets the raw string.
            string storedFightAvatar = data.GetString(CURRENT_FIGHT_AVATAR, null);
            if (storedFightAvatar != null)
            {
                currentFightAvatarID = int.Parse(storedFightAvatar);
            }
        }

        /// <summary>
        /// Only the fight avatar is exported, so avatar_items does not travel through Export and
        /// Update.
        /// </summary>
        public IDictionary<string, string> Export()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            result[CURRENT_FIGHT_AVATAR] = currentFightAvatarID.ToString();
            return result;
        }

        public void UpdateAvatarData(GachaData gachaData, IAvatarItemDic itemDic)
        {
            UpdateAvatarItems(gachaData, itemDic);
        }

        /// <summary>
        /// For each item in each gacha pool, looks up the item's avatar and type and adds the item
        /// ID under them. It creates the type bucket or avatar entry on first sight and skips an
        /// item already listed, so repeated calls add no duplicates. The type comes from the item
        /// itself, not from GetAvatarType.
        /// </summary>
        public void UpdateAvatarItems(GachaData gachaData, IAvatarItemDic avatarItemDic)
        {
            // Add all remaining avatars in the pool_config
            foreach (List<int> items in gachaData.pool_items.Values)
            {
                foreach (int itemID in items)
                {
                    IAvatarItem item = avatarItemDic.GetAvatarItemByID(itemID);
                    int avatarId = item.GetAvatarID();
                    int avatarType = item.GetAvatarType();

                    if (avatar_items.ContainsKey(avatarType))
                    {
                        Dictionary<int, List<int>> itemToZoneToSP = avatar_items[avatarType];
                        if (itemToZoneToSP.ContainsKey(avatarId))
                        {
                            List<int> itemIDs = itemToZoneToSP[avatarId];
                            if (!itemIDs.Contains(itemID))
                            {
                                itemIDs.Add(itemID);
                            }
                        }
                        else
                        {
                            List<int> itemIDs = new List<int>();
                            itemIDs.Add(itemID);
                            itemToZoneToSP[avatarId] = itemIDs;
                        }
                    }
                    else
                    {
                        Dictionary<int, List<int>> itemToZoneToSP = new Dictionary<int, List<int>>();
                        List<int> itemIDs = new List<int>();
                        itemIDs.Add(itemID);
                        itemToZoneToSP[avatarId] = itemIDs;
                        avatar_items[avatarType] = itemToZoneToSP;
                    }
                }
            }
        }

        /// <summary>
        /// Adds an empty item list for each avatar ID not yet present. Returns the last newly added
        /// ID in list order, or 0 when none was new or the list is empty. Example: with 5 already
        /// owned, [5, 7] adds 7 and returns 7, and [7, 5] also returns 7.
        /// </summary>
        public int AddAvatarByID(List<int> avatarIDs)
        {
            int newAvatarID = 0;
            for (int i = 0; i < avatarIDs.Count; i++)
            {
                int avatarID = avatarIDs[i];
                int type = GetAvatarType(avatarID);
                if (avatar_items.ContainsKey(type))
                {
                    Dictionary<int, List<int>> itemToZoneToSP = avatar_items[type];
                    if (itemToZoneToSP.ContainsKey(avatarID)) //  already exit, do nothing
                    {
                    }
                    else
                    {
                        List<int> itemIDs = new List<int>();
                        itemToZoneToSP[avatarID] = itemIDs;

                        newAvatarID = avatarID;
                    }
                }
                else
                {
                    Dictionary<int, List<int>> itemToZoneToSP = new Dictionary<int, List<int>>();
                    List<int> itemIDs = new List<int>();
                    itemToZoneToSP[avatarID] = itemIDs;
                    avatar_items[type] = itemToZoneToSP;

                    newAvatarID = avatarID;
                }
            }
            return newAvatarID;
        }

        /// <summary>
        /// Collects every positive avatar ID across all types in dictionary enumeration order;
        /// unlike GetAvatarIDOfType, the result is not sorted.
        /// </summary>
        public List<int> GetAllAvatarIDByItem()
        {
            List<int> result = new List<int>();
            foreach (var itemToZone in avatar_items.Values)
            {
                foreach (int item in itemToZone.Keys)
                {
                    if (item > 0)
                        result.Add(item);
                }
            }

            return result;
        }

        /// <summary>
        /// Takes any avatar ID, derives its type and returns all positive avatar IDs stored under
        /// that type, sorted ascending; an unknown type gives an empty list.
        /// </summary>
        public List<int> GetAvatarIDOfType(int avatarID)
        {
            List<int> result = new List<int>();
            int type = GetAvatarType(avatarID);
            if (avatar_items.ContainsKey(type))
            {
                Dictionary<int, List<int>> itemToZoneToSP = avatar_items[type];
                foreach (int item in itemToZoneToSP.Keys)
                {
                    if (item > 0)
                        result.Add(item);
                }

                result.Sort();
            }

            return result;
        }

        /// <summary>
        /// Searches every type bucket rather than only the one GetAvatarType would give, so an ID
        /// is found wherever it was stored.
        /// </summary>
        public bool IsGotAvatar(int avatarID)
        {
            bool isExit = false;
            foreach (Dictionary<int, List<int>> dic in avatar_items.Values)
            {
                if (dic.ContainsKey(avatarID))
                {
                    isExit = true;
                }
            }
            if (isExit)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Rounds the ID down to a multiple of CHARACTER_NUM_LIMIT by integer division and
        /// multiplication; if that limit were 1000, IDs 1000 to 1999 would all give type 1000.
        /// </summary>
        public int GetAvatarType(int avatarID)
        {
            int type = avatarID / CharacterConstants.CHARACTER_NUM_LIMIT;
            type = type * CharacterConstants.CHARACTER_NUM_LIMIT;

            return type;
        }

        /// <summary>
        /// Get the itemIDs of the avatar with the given avatarID
        /// </summary>
        public List<int> GetItemIDOfAvatar(int avatarID)
        {
            List<int> result = new List<int>();
            int type = GetAvatarType(avatarID);
            if (avatar_items.ContainsKey(type))
            {
                Dictionary<int, List<int>> itemToZoneToSP = avatar_items[type];
                if (itemToZoneToSP.ContainsKey(avatarID))
                {
                    // AddRange copies the IDs, so changing the returned list leaves the stored
                    // list untouched.
                    result.AddRange(itemToZoneToSP[avatarID]);
                }
            }

            return result;
        }
    }
}
