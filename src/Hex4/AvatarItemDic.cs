/*
 * Keeps avatar items by id, filled from the "content" array with each item name replaced by its
 * localized text. Lookups return the owned items, or an avatar's items each paired with whether it
 * is owned.
 */
using UnityEngine;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public class AvatarItemDic : IAvatarItemDic, IUpdateable
	{
		public enum SKILL_TYPE
		{
			NONE = 0,
			ACTIVE = 1,
			NEGATIVE = 2
		}

		private Dictionary<int, IAvatarItem> _avatarItems = new Dictionary<int, IAvatarItem> ();


		public ILocalizationService localizationService { get; set; }

		public IDictionary<int, IAvatarItem> avatarItems {
			get {
				return _avatarItems;
			}
		}

		public IAvatarItem GetAvatarItemByID (int itemID)
		{
			// The indexer throws KeyNotFoundException for an unknown id; GetAvatarGotItems checks
			// ContainsKey before calling it.
			return avatarItems [itemID];
		}

		public List<IAvatarItem> GetAvatarGotItems (IList<int> gotItemsID)
		{
			List<IAvatarItem> retList = new List<IAvatarItem> ();
			// A null list yields an empty result. Unknown ids are skipped, and a repeated id
			// appears as often as it is given.
			for (int i = 0; gotItemsID != null && i < gotItemsID.Count; i++) {
				if (avatarItems.ContainsKey (gotItemsID [i])) {
					retList.Add (GetAvatarItemByID (gotItemsID [i]));
				}
			}
			return retList;
		}

		public List<KeyValuePair<IAvatarItem, bool>> GetAvatarItemState (ICharacterInfo avatar, IList<int> gotItemsID)
		{
			if (avatar == null)
				return null;

			IList<int> avatarItemsID = avatar.getItemsID ();

			List<KeyValuePair<IAvatarItem, bool>> result = new List<KeyValuePair<IAvatarItem, bool>> ();

			for (int i = 0; i < avatarItemsID.Count; ++i) {
				int itemID = avatarItemsID [i];

				IAvatarItem avatarItem = GetAvatarItemByID (itemID);

				KeyValuePair<IAvatarItem, bool> kv;
				// Each of the avatar's item ids becomes one pair, in order. With a null or empty
				// owned list every flag is false, and an id not in the dictionary throws from the
				// lookup.
				if (gotItemsID == null || gotItemsID.Count == 0) {
					kv = new KeyValuePair<IAvatarItem, bool> (avatarItem, false);
				} else if (gotItemsID.Contains (itemID)) {
					kv = new KeyValuePair<IAvatarItem, bool> (avatarItem, true);
				} else {
					kv = new KeyValuePair<IAvatarItem, bool> (avatarItem, false);
				}

				result.Add (kv);
			}

			return result;
		}

		public void Update (JSONNode data)
		{
			avatarItems.Clear ();

			JSONArray avatarItemsArray = data.GetCollection ("content");

			foreach (JSONNode avData in avatarItemsArray) {
				IAvatarItem avatarItem = new AvatarItem ();
				avatarItem.Update (avData);
				// localizationService must be set before Update; a repeated id keeps the last
				// entry.
				avatarItem.item_name = localizationService.GetText (avatarItem.item_name);
				avatarItems [avatarItem.id] = avatarItem;
			}
		}
	}
}
