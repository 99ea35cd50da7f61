/*
 * Mini character record filled through IUpdateable. It holds names, story texts, an icon, skill
 * type and id, unlock stars and level, and a get-only list of mini levels.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMiniChar : IUpdateable
	{
		int id { get; set; }

		string minichar_name { get; set; }
		string detail { get; set; }
		string story_key { get; set; }
		string story_desc { get; set; }
		string level_limit { get; set; }
		string icon { get; set; }
		int skill_type { get; set; }
		int skill_id { get; set; }
		List<int> mini_levels { get; }
		int unlock_stars { get; set; }
		int unlock_level { get; set; }

	}
}
