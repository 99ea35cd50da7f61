/*
 * Background record with an id, a name, stack_ani_id and an icon name.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMP_bg : IUpdateable
	{
		int bg_id { get; set; }
		string bg_name { get; set; }
		int stack_ani_id { get; set; }
		string icon_name { get; set; }

	}
}
