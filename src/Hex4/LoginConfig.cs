/*
 * Reads one login activity entry: "id", "reward_id" and "days" into id, rewardID and days, each
 * defaulting to 0.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4 {
    public class LoginConfig : IUpdateable,ILoginConfig
    {
        public int id {
            get;
            set;
        }
        public int rewardID {
            get;
            set;
        }
        public int days {
            get;
            set;
        }
        public LoginConfig ()
        {
        }

        //IUpdateable
        public void Update (JSONNode data)
        {
            id = data.GetInt ("id", 0);
            rewardID = data.GetInt ("reward_id", 0);
            days = data.GetInt ("days", 0);
        }
    }
}
