/*
 * Holds one mission row. Update reads "mission" into missionKey, empty when absent. It reads
 * "mission_type", "pack_id", "id", "goal_para_1", "goal_para_2" and "goal_type" into missionType,
 * packId, id, goalPara1, goalPara2 and goalType, each defaulting to 0. missionName is left
 * untouched.
 */
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    public class MissionConfig : IUpdateable, IMissionConfig
    {
        public int id
        {
            get;
            set;
        }
        public string missionName
        {
            get;
            set;
        }

        public string missionKey
        {
            get;
            set;
        }

        public int missionType
        {
            get;
            set;
        }

        public int packId
        {
            get;
            set;
        }

        public int goalPara1
        {
            get;
            set;
        }

        public int goalPara2
        {
            get;
            set;
        }

        public int goalType
        {
            get;
            set;
        }

        public MissionConfig()
        {
        }

        //IUpdateable
        public void Update(JSONNode data)
        {
            missionKey = data.GetString("mission", string.Empty);
            // MissionConfigList files a row with missionType 0 as a regular mission and any other
            // value as a daily one.
            missionType = data.GetInt("mission_type", 0);
            packId = data.GetInt("pack_id", 0);
            id = data.GetInt("id", 0);
            goalPara1 = data.GetInt("goal_para_1", 0);
            goalPara2 = data.GetInt("goal_para_2", 0);
            goalType = data.GetInt("goal_type", 0);
        }
    }
}
