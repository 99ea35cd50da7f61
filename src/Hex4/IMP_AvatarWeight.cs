/*
 * One avatar entry for a background, with an appear weight and initial percent and animation ints.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMP_AvatarWeight : IUpdateable
	{
		int avatar_id { get; set; }
		int bg_id { get; set; }
		int appear_weight { get; set; }
		int init_percent { get; set; }
		int init_animation { get; set; }

	}
}
