/*
 * Level-to-world lookup refreshed from JSON; GetWorldFor takes a level index.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IWorlds : IUpdateable
	{
		World GetWorldFor (int levelIndex);
	}
}
