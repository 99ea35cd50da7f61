/*
 * Recipe entry holding item ids as a string, also given as an int list by GetItemIDs. It also
 * holds a weight, prize id and prize limit, animation, avatar and background ids, and a
 * description.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMP_RecipeWeight : IUpdateable
	{
		int recipe_id { get; set; }
		string item_ids { get; set; }
		int recipe_weight { get; set; }
		int prize_id { get; set; }
		int prize_limit { get; set; }
		int aninamtion_id { get; set; }
		int avatar_id { get; set; }
		int bg { get; set; }
		string desc { get; set; }
		List<int> GetItemIDs();
	}
}
