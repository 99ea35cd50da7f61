using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The avatars of the "characterinfo" config ("content" rows, read by CharacterInfo), keyed
	/// by id. Update needs localizationService set: avatar_name and desc become their texts.
	/// (The file is not CharacterInfoList.cs, which holds the interfaces.)
	/// </summary>
	public class CharacterInfoList : ICharacterInfoList
	{
		private readonly Dictionary<int, ICharacterInfo> _characters = new Dictionary<int, ICharacterInfo>();

		public ILocalizationService localizationService { get; set; }

		public Dictionary<int, ICharacterInfo> characters
		{
			get { return _characters; }
		}

		public void Update(JSONNode data)
		{
			_characters.Clear();
			JSONArray content = data.GetCollection("content", null);
			if (content == null)
			{
				return;
			}
			foreach (JSONNode node in content)
			{
				ICharacterInfo character = new CharacterInfo();
				character.Update(node);
				character.avatar_name = localizationService.GetText(character.avatar_name);
				character.desc = localizationService.GetText(character.desc_key);
				// A repeated id replaces the earlier row.
				_characters[character.id] = character;
			}
		}

		/// <summary>
		/// Null for an unknown id.
		/// </summary>
		public ICharacterInfo GetCharacterByID(int id)
		{
			ICharacterInfo character;
			_characters.TryGetValue(id, out character);
			return character;
		}

		/// <summary>
		/// The avatar (lowest id first) whose mini character is miniId; null when none is.
		/// </summary>
		public ICharacterInfo GetCharacterByMiniID(int miniId)
		{
			foreach (ICharacterInfo character in SortedCharacters())
			{
				if (character.miniChar == miniId)
				{
					return character;
				}
			}
			return null;
		}

		/// <summary>
		/// The avatars of avatarType (e.g. 3000), lowest id first, each with whether the player
		/// owns it (see GetAllAvatarID). Avatars that the config hides ("visiable" 0) are left out
		/// unless owned.
		/// </summary>
		public List<KeyValuePair<ICharacterInfo, bool>> GetAvatarMapOfType(IList<int> gotIDs, List<int> allMini, int avatarType)
		{
			List<int> owned = GetAllAvatarID(gotIDs == null ? null : new List<int>(gotIDs), allMini);
			List<KeyValuePair<ICharacterInfo, bool>> result = new List<KeyValuePair<ICharacterInfo, bool>>();
			foreach (ICharacterInfo character in SortedCharacters())
			{
				if (character.GetAvatarType() != avatarType)
				{
					continue;
				}
				bool isOwned = owned.Contains(character.id);
				if (character.visible || isOwned)
				{
					result.Add(new KeyValuePair<ICharacterInfo, bool>(character, isOwned));
				}
			}
			return result;
		}

		/// <summary>
		/// The avatars the player owns: the ids in gotIDs (from collected items) and the avatars
		/// whose mini character is in allMini; each once, in that order.
		/// </summary>
		public List<int> GetAllAvatarID(List<int> gotIDs, List<int> allMini)
		{
			List<int> result = new List<int>();
			if (gotIDs != null)
			{
				foreach (int id in gotIDs)
				{
					if (!result.Contains(id))
					{
						result.Add(id);
					}
				}
			}
			if (allMini != null)
			{
				foreach (ICharacterInfo character in SortedCharacters())
				{
					if (character.miniChar > 0 && allMini.Contains(character.miniChar) && !result.Contains(character.id))
					{
						result.Add(character.id);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The avatar types of the ids, each once, in rising order.
		/// </summary>
		public List<int> GetAvatarTypes(List<int> avatarIDs)
		{
			List<int> result = new List<int>();
			if (avatarIDs == null)
			{
				return result;
			}
			foreach (int id in avatarIDs)
			{
				int type = GetAvatarType(id);
				if (!result.Contains(type))
				{
					result.Add(type);
				}
			}
			result.Sort();
			return result;
		}

		/// <summary>
		/// The id rounded down to a multiple of CHARACTER_NUM_LIMIT: 3002 gives 3000.
		/// </summary>
		public int GetAvatarType(int avatarID)
		{
			return avatarID / CharacterConstants.CHARACTER_NUM_LIMIT * CharacterConstants.CHARACTER_NUM_LIMIT;
		}

		/// <summary>
		/// Every avatar opened by level: the one every player starts with
		/// (CHARACTER_DEFAULT_ID_PENGUIN), and those whose "unlock_level" is above 0 and at most
		/// level, lowest id first. The caller adds the ones the player lacks.
		/// </summary>
		public List<int> GetOpenAvatarIDByLevel(int level)
		{
			List<int> result = new List<int>();
			foreach (ICharacterInfo character in SortedCharacters())
			{
				if (character.id == CharacterConstants.CHARACTER_DEFAULT_ID_PENGUIN
					|| character.unlock_level > 0 && character.unlock_level <= level)
				{
					result.Add(character.id);
				}
			}
			return result;
		}

		/// <summary>
		/// The avatar that opens exactly at level; 0 when none does.
		/// </summary>
		public int GetCurrentOpenAvatarIDByLevel(int level)
		{
			foreach (ICharacterInfo character in SortedCharacters())
			{
				if (character.unlock_level > 0 && character.unlock_level == level)
				{
					return character.id;
				}
			}
			return 0;
		}

		private List<ICharacterInfo> SortedCharacters()
		{
			List<ICharacterInfo> list = new List<ICharacterInfo>(_characters.Values);
			list.Sort((a, b) => a.id.CompareTo(b.id));
			return list;
		}
	}
}
