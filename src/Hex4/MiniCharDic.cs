using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The mini characters of the "minicharinfo" config ("content" rows), keyed by id. Update
	/// needs localizationService set: the name, detail and story become their texts (the story
	/// from story_key).
	/// </summary>
	public class MiniCharDic : IMiniCharDic
	{
		private readonly Dictionary<int, IMiniChar> _miniChars = new Dictionary<int, IMiniChar>();

		public ILocalizationService localizationService { get; set; }

		public IDictionary<int, IMiniChar> miniChars
		{
			get { return _miniChars; }
		}

		public void Update(JSONNode data)
		{
			_miniChars.Clear();
			JSONArray content = data.GetCollection("content", null);
			if (content == null)
			{
				return;
			}
			foreach (JSONNode node in content)
			{
				IMiniChar miniChar = new MiniChar();
				miniChar.Update(node);
				miniChar.minichar_name = localizationService.GetText(miniChar.minichar_name);
				miniChar.detail = localizationService.GetText(miniChar.detail);
				miniChar.story_desc = localizationService.GetText(miniChar.story_key);
				// A repeated id replaces the earlier row.
				_miniChars[miniChar.id] = miniChar;
			}
		}

		/// <summary>
		/// Null for an unknown id.
		/// </summary>
		public IMiniChar getMiniCharByID(int id)
		{
			IMiniChar miniChar;
			_miniChars.TryGetValue(id, out miniChar);
			return miniChar;
		}

		/// <summary>
		/// In the order of ids; unknown ids are left out.
		/// </summary>
		public List<IMiniChar> GetMiniCharsByID(List<int> ids)
		{
			List<IMiniChar> result = new List<IMiniChar>();
			if (ids == null)
			{
				return result;
			}
			foreach (int id in ids)
			{
				IMiniChar miniChar = getMiniCharByID(id);
				if (miniChar != null)
				{
					result.Add(miniChar);
				}
			}
			return result;
		}

		/// <summary>
		/// The mini (lowest id first) whose mini_levels hold level; null when none does.
		/// </summary>
		public IMiniChar GetMiniCharByLevel(int level)
		{
			List<int> ids = new List<int>(_miniChars.Keys);
			ids.Sort();
			foreach (int id in ids)
			{
				if (_miniChars[id].mini_levels.Contains(level))
				{
					return _miniChars[id];
				}
			}
			return null;
		}
	}
}
