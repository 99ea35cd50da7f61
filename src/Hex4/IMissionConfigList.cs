/*
 * IUpdateable mission table with all and daily mission lists, a filter by type and a lookup by id.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IMissionConfigList : IUpdateable
	{


		IList<IMissionConfig> MissionConfigs { get; }

		IList<IMissionConfig> DailyMissionConfigs { get; }

		IList<IMissionConfig> GetMissionListByType(int type);

		IMissionConfig GetMission(int id);

	}
}
