/*
 * Holds boss data and spawning set names that are refreshed from a JSONNode, and looks up a boss
 * or a spawning set by name.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IGameConfig
	{
		List<BossData> bosses { get; }

		void Update(JSONNode data);
		BossData GetBoss(string name);
		List<string> availableSpawningSets{ get; }
		GameConfig.SpawingSet GetSpawiningSet(string name);
	}
}
