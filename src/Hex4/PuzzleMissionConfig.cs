/*
 * Update overwrites every property from one mission row, with 0 or an empty value for each key
 * that is missing. The constructor gives the three lists empty values, so a mission that was never
 * updated has no null lists.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// One puzzle mission of the "puzzle_mission" config; each key is the property's name, and
	/// "goalPara2", "items" and "mini" are arrays of numbers.
	/// </summary>
	public class PuzzleMissionConfig : IPuzzleMissionConfig
	{
		public int id { get; set; }
		public string desc { get; set; }
		public string tips { get; set; }
		public int missionType { get; set; }
		public int picId { get; set; }
		public int goalPara1 { get; set; }
		public List<int> goalPara2 { get; set; }
		public int countType { get; set; }
		public int minLevel { get; set; }
		/// <summary>
		/// A value of 0 or less means the mission has no upper level bound.
		/// </summary>
		public int maxLevel { get; set; }
		/// <summary>
		/// A value of 0 means any avatar.
		/// </summary>
		public int avatarOnly { get; set; }
		public List<int> items { get; set; }
		public List<int> mini { get; set; }

		public PuzzleMissionConfig()
		{
			goalPara2 = new List<int>();
			items = new List<int>();
			mini = new List<int>();
		}

		public void Update(JSONNode data)
		{
			id = data.GetInt("id", 0);
			desc = data.GetString("desc", string.Empty);
			tips = data.GetString("tips", string.Empty);
			missionType = data.GetInt("missionType", 0);
			picId = data.GetInt("picId", 0);
			goalPara1 = data.GetInt("goalPara1", 0);
			goalPara2 = data.GetIntList("goalPara2", new List<int>());
			countType = data.GetInt("countType", 0);
			minLevel = data.GetInt("minLevel", 0);
			maxLevel = data.GetInt("maxLevel", 0);
			avatarOnly = data.GetInt("avatarOnly", 0);
			items = data.GetIntList("items", new List<int>());
			mini = data.GetIntList("mini", new List<int>());
		}
	}
}
