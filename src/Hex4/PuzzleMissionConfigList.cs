using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The puzzle missions of the bundled "puzzle_mission" config ("content" rows, in order): one
	/// mission per puzzle picture.
	/// </summary>
	public class PuzzleMissionConfigList : IPuzzleMissionConfigList
	{
		private readonly List<IPuzzleMissionConfig> _puzzleMissionConfigs = new List<IPuzzleMissionConfig>();

		public IList<IPuzzleMissionConfig> puzzleMissionConfigs
		{
			get { return _puzzleMissionConfigs; }
		}

		/// <summary>
		/// A new list of the missions of that missionType, in config order; empty when there are
		/// none.
		/// </summary>
		public IList<IPuzzleMissionConfig> GetPuzzleMissionListByType(int type)
		{
			List<IPuzzleMissionConfig> result = new List<IPuzzleMissionConfig>();
			foreach (IPuzzleMissionConfig mission in _puzzleMissionConfigs)
			{
				if (mission.missionType == type)
				{
					result.Add(mission);
				}
			}
			return result;
		}

		/// <summary>
		/// The first mission of that picture; null when none is.
		/// </summary>
		public IPuzzleMissionConfig GetPuzzleMission(int picId)
		{
			foreach (IPuzzleMissionConfig mission in _puzzleMissionConfigs)
			{
				if (mission.picId == picId)
				{
					return mission;
				}
			}
			return null;
		}

		public void Update(JSONNode data)
		{
			_puzzleMissionConfigs.Clear();
			JSONArray content = data.GetCollection("content", null);
			if (content == null)
			{
				return;
			}
			foreach (JSONNode node in content)
			{
				IPuzzleMissionConfig mission = new PuzzleMissionConfig();
				mission.Update(node);
				_puzzleMissionConfigs.Add(mission);
			}
		}
	}
}
