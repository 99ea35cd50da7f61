/*
 * Mission definition filled through IUpdateable. It holds id, name and key, mission type and pack
 * id, and a goal type with two int parameters.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMissionConfig : IUpdateable
	{
		int id { get; set; }
		string missionName { get; set; }
		string missionKey { get; set; }
		int missionType { get; set; }
		int packId { get; set; }
		int goalPara1 { get; set; }
		int goalPara2 { get; set; }
		int goalType { get; set; }

	}
}
