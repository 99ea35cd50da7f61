/*
 * Item entry that pairs two avatar ids with their weights, plus a picture name and an animation
 * id.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMP_ItemWeight : IUpdateable
	{
		int item_id { get; set; }
		int avatar_1 { get; set; }
		int avatar_weight_1 { get; set; }
		int avatar_2 { get; set; }
		int avatar_weight_2 { get; set; }
		string picture { get; set; }
		int animation_id { get; set; }

	}
}
