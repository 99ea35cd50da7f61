using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// One mini character of the "minicharinfo" config; each key is the property's name, and
	/// "mini_levels" is an array of level numbers. MiniCharDic turns the names into their texts.
	/// </summary>
	public class MiniChar : IMiniChar
	{
		private readonly List<int> _miniLevels = new List<int>();

		public int id { get; set; }
		public string minichar_name { get; set; }
		public string detail { get; set; }
		public string story_key { get; set; }
		public string story_desc { get; set; }
		public string level_limit { get; set; }
		public string icon { get; set; }
		public int skill_type { get; set; }
		public int skill_id { get; set; }

		public List<int> mini_levels
		{
			get { return _miniLevels; }
		}

		public int unlock_stars { get; set; }
		public int unlock_level { get; set; }

		public void Update(JSONNode data)
		{
			id = data.GetInt("id", 0);
			minichar_name = data.GetString("minichar_name", string.Empty);
			detail = data.GetString("detail", string.Empty);
			story_key = data.GetString("story_key", string.Empty);
			// Until MiniCharDic looks up the story text, it is the key.
			story_desc = data.GetString("story_desc", story_key);
			level_limit = data.GetString("level_limit", string.Empty);
			icon = data.GetString("icon", string.Empty);
			skill_type = data.GetInt("skill_type", 0);
			skill_id = data.GetInt("skill_id", 0);
			unlock_stars = data.GetInt("unlock_stars", 0);
			unlock_level = data.GetInt("unlock_level", 0);

			_miniLevels.Clear();
			JSONArray levels = data.GetCollection("mini_levels", null);
			if (levels != null)
			{
				foreach (JSONNode level in levels)
				{
					_miniLevels.Add(level.AsInt());
				}
			}
		}
	}
}
