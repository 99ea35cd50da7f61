/*
 * Login activity entry with an id, a reward id and a day count, filled through IUpdateable.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface ILoginConfig : IUpdateable
	{
		int id { get; set; }
		int rewardID { get; set; }
		int days { get; set; }

	}
}
