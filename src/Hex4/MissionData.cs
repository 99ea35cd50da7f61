using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    /// <summary>
    /// The player's mission progress, one number per mission id: state * 1000 + progress, where
    /// state 0 is in progress, 1 is done and ready to collect, and 2 is collected (so 1007 is a
    /// done mission with progress 7). Daily missions start over on a new day (CheckIsNewDay).
    /// </summary>
    public class MissionData
    {
        public const int STATE_IN_PROGRESS = 0;
        public const int STATE_DONE = 1;
        public const int STATE_COLLECTED = 2;

        private const int STATE_FACTOR = 1000;
        private const string MISSIONS = "missions";
        private const string DAILY_DAY = "dailyDay";
        private const string DAY_FORMAT = "yyyyMMdd";

        private readonly Dictionary<int, int> _missions = new Dictionary<int, int>();

        /// <summary>
        /// Local date (yyyyMMdd) the daily missions were last started on; empty before the first
        /// check.
        /// </summary>
        private string _dailyDay = string.Empty;

        public MissionData()
        {
        }

        /// <summary>
        /// state * 1000 + progress of the mission, 0 for one never reported.
        /// </summary>
        public int GetMissionData(int id)
        {
            int value;
            return _missions.TryGetValue(id, out value) ? value : 0;
        }

        /// <summary>
        /// Sets the state and keeps the progress; SetMissionState(id, 2) marks a collected reward.
        /// </summary>
        public void SetMissionState(int id, int state)
        {
            _missions[id] = state * STATE_FACTOR + GetMissionData(id) % STATE_FACTOR;
        }

        /// <summary>
        /// Adds num to the progress of an unfinished mission (or sets it to num), capped at the goal
        /// goalPara1; reaching the goal makes the mission done. Done and collected missions do not
        /// change. Returns true when the mission became done.
        /// </summary>
        public bool AddMissionProgress(IMissionConfig mission, int num, bool setValue = false)
        {
            int value = GetMissionData(mission.id);
            if (value / STATE_FACTOR != STATE_IN_PROGRESS)
            {
                return false;
            }
            int progress = setValue ? num : value + num;
            int goal = Math.Min(mission.goalPara1, STATE_FACTOR - 1);
            progress = Math.Max(0, Math.Min(progress, goal));
            bool done = progress >= goal;
            _missions[mission.id] = (done ? STATE_DONE : STATE_IN_PROGRESS) * STATE_FACTOR + progress;
            return done;
        }

        /// <summary>
        /// Missions of the list that are done and not yet collected.
        /// </summary>
        public int GetRewardCount(IList<IMissionConfig> missions)
        {
            int count = 0;
            foreach (IMissionConfig mission in missions)
            {
                if (GetMissionData(mission.id) / STATE_FACTOR == STATE_DONE)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Missions of the list that are done, collected or not.
        /// </summary>
        public int GetDoneMissionNum(IList<IMissionConfig> missions)
        {
            int count = 0;
            foreach (IMissionConfig mission in missions)
            {
                if (GetMissionData(mission.id) >= STATE_FACTOR)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// On the first check of a local day, clears the progress of the given daily missions and
        /// returns true (the data changed and wants saving); later checks that day return false.
        /// </summary>
        public bool CheckIsNewDay(IList<IMissionConfig> dailyMissions)
        {
            string today = DateTime.Now.ToString(DAY_FORMAT);
            if (today == _dailyDay)
            {
                return false;
            }
            _dailyDay = today;
            foreach (IMissionConfig mission in dailyMissions)
            {
                _missions.Remove(mission.id);
            }
            return true;
        }

        /// <summary>
        /// Reads the saved form written by Export: "missions" maps mission ids to their numbers and
        /// "dailyDay" holds the day of the daily missions.
        /// </summary>
        public void Update(JSONNode data)
        {
            _missions.Clear();
            _dailyDay = string.Empty;
            if (data == null)
            {
                return;
            }
            JSONObject missions = data.GetDictionary(MISSIONS, null);
            if (missions != null)
            {
                foreach (KeyValuePair<string, JSONNode> pair in missions)
                {
                    int id;
                    if (int.TryParse(pair.Key, out id) && pair.Value != null)
                    {
                        _missions[id] = pair.Value.AsInt();
                    }
                }
            }
            _dailyDay = data.GetString(DAILY_DAY, string.Empty);
        }

        public IDictionary<string, object> Export()
        {
            Dictionary<string, int> missions = new Dictionary<string, int>();
            foreach (KeyValuePair<int, int> pair in _missions)
            {
                missions[pair.Key.ToString()] = pair.Value;
            }
            Dictionary<string, object> result = new Dictionary<string, object>();
            result[MISSIONS] = missions;
            result[DAILY_DAY] = _dailyDay;
            return result;
        }
    }
}
