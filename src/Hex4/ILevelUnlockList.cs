/*
 * IUpdateable list of level unlock settings with a lookup by level number.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface ILevelUnlockList : IUpdateable
	{
		IList<ILevelUnlock> levelUnlocks { get; }

		ILevelUnlock GetLevelUnlockConfig(int level);

	}
}
