/*
 * Sorts the unlock entries from "content" by id range into maps keyed by level. Ids under 200 are
 * general entries, 200 to 299 are corner entries and 300 to 399 are avatar entries. A separate map
 * records each id's level. Lookups return 0 or null when nothing matches.
 */
using Alsanor.Foundation.Json;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class UnlockConfigList : IUpdateable, IUnlockConfigList
	{
		/// <summary>
		/// Maps an entry id, the numeric value of an UnlockEntryType, to its level number. It is
		/// filled for every id, including 400 and above.
		/// </summary>
		private Dictionary<int, int> _unlockDic = new Dictionary<int, int>();
		private Dictionary<int, IUnlockConfig> _unlockMap = new Dictionary<int, IUnlockConfig> ();
		private IDictionary<int,IUnlockConfig> _unlockCornerDic = new SortedDictionary<int,IUnlockConfig>();
		private IDictionary<int,IUnlockConfig> _unlockAvatarDic = new SortedDictionary<int,IUnlockConfig>();

		public UnlockConfigList () 
		{	
		}

		/// <summary>
		/// SortedDictionary keeps the keys ordered, so enumeration runs in ascending level order.
		/// </summary>
		public IDictionary<int,IUnlockConfig> unlockCornerDic{
			get{
				return _unlockCornerDic;
			}
		}

		public IDictionary<int,IUnlockConfig> unlockAvatarDic{
			get{
				return _unlockAvatarDic;
			}
		}

		public int GetUnlockLevel(UnlockEntryType type)
		{
			// The enum's numeric value is used as the id key; an unknown type returns level 0.
			int key = (int)type;
			if (_unlockDic.ContainsKey (key))
				return _unlockDic [key];
			else
				return 0;
		}

		public IUnlockConfig GetUnlockConfig(int level)
		{
			if (_unlockMap.ContainsKey (level))
				return _unlockMap [level];
			else
				return null;
		}

		public void Update(JSONNode data)
		{
			_unlockMap.Clear ();
			JSONArray unlockArray = data.GetCollection ("content");

			foreach(JSONNode node in unlockArray)
			{
				IUnlockConfig config = new UnlockConfig  (); 
				config.Update (node);

				// For example, id 250 at level 12 is stored in the corner map under key 12. Ids of
				// 400 or more reach only _unlockDic. Two entries at the same level in one range
				// keep the later one.
				if (config.id < 200) {
					_unlockMap [config.levelNO] = config;
				} else if (config.id < 300) {
					_unlockCornerDic [config.levelNO] = config;
				} else if (config.id < 400) {
					_unlockAvatarDic [config.levelNO] = config;
				}

				_unlockDic [config.id] = config.levelNO;
			}

		}

	}
}
