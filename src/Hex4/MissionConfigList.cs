/*
 * Parses mission rows from a JSON "content" array into a regular list, a daily list, an id
 * dictionary and lists grouped by goalType. Update clears all four and seeds id 0 with an empty
 * MissionConfig, which GetMission returns for unknown ids. Before any Update, that fallback throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
    public class MissionConfigList : IUpdateable, IMissionConfigList
    {
        private List<IMissionConfig> _missionConfigs = new List<IMissionConfig>();
        private List<IMissionConfig> _dailyMissionConfigs = new List<IMissionConfig>();
        private Dictionary<int, IMissionConfig> _missionDic = new Dictionary<int, IMissionConfig>();
        private Dictionary<int, List<IMissionConfig>> _missionTypes = new Dictionary<int, List<IMissionConfig>>();

        public IList<IMissionConfig> MissionConfigs {
            get {
                // Both mission lists are returned live, not copied.
                return _missionConfigs;
            }
        }
        public IList<IMissionConfig> DailyMissionConfigs {
            get {
                return _dailyMissionConfigs;
            }
        }

        public IMissionConfig GetMission(int id)
        {
            if (_missionDic.ContainsKey(id))
            {
                return _missionDic[id];
            }
            return _missionDic[0];
        }

        private void SortMission(IMissionConfig mission)
        {
            int type = mission.goalType;
            if (!_missionTypes.ContainsKey(type))
            {
                _missionTypes[type] = new List<IMissionConfig>();
            }
            _missionTypes[type].Add(mission);
        }

        /// <summary>
        /// An unknown type gets an empty list that is stored, so repeat calls return the same
        /// instance until the next Update clears it.
        /// </summary>
        public IList<IMissionConfig> GetMissionListByType(int type)
        {
            if (!_missionTypes.ContainsKey(type))
            {
                _missionTypes[type] = new List<IMissionConfig>();
            }
            return _missionTypes[type];
        }

        public MissionConfigList ()
        {
        }

        //IUpdateable
        public void Update (JSONNode data)
        {
            _missionConfigs.Clear ();
            _dailyMissionConfigs.Clear();
            _missionDic.Clear();
            _missionTypes.Clear();
            _missionDic[0] = new MissionConfig();

            JSONArray content = data.GetCollection ("content", null);
            foreach (JSONNode lv in content) {
                IMissionConfig level = new MissionConfig ();
                level.Update (lv);
                // missionType 0 goes to MissionConfigs; every other value, negatives included,
                // goes to DailyMissionConfigs.
                if (level.missionType == 0)
                {
                    _missionConfigs.Add(level);
                }
                else
                {
                    _dailyMissionConfigs.Add(level);
                }
                SortMission(level);
                // A row with id 0 replaces the seeded default. With duplicate ids the dictionary
                // keeps the last row, while every row stays in its lists.
                _missionDic [level.id] = level;
            }
        }
    }
}
