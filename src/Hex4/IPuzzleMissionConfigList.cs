/*
 * Declares the full list of puzzle mission configs, with a query by mission type that returns a
 * list and a lookup by picture id that returns one config.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IPuzzleMissionConfigList : IUpdateable
	{
		IList<IPuzzleMissionConfig> puzzleMissionConfigs { get; }

		IList<IPuzzleMissionConfig> GetPuzzleMissionListByType(int type);

		IPuzzleMissionConfig GetPuzzleMission(int picId);
	}
}
