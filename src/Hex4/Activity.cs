/*
 * Holds one activity entry read from a JSON node. Update copies in its type, time window, minimum
 * version, usable flag and argument string.
 */
using Alsanor.Foundation.Json;
using System;

namespace Alsanor.Hex4
{

    public class Activity : IActivity, IUpdateable
    {
        public string arg { get; set; }

        public int type{ get; set; }

        public DateTime start_time { get; set; }

        public DateTime over_time { get; set; }

        public string minVer { get; set; }

        public int usable { get; set; }

        public void Update(JSONNode data)
        {
            type = data.GetInt("activity_id", 0);
            string start_t = data.GetString("start_time");
            if (start_t != null)
            {
                // DateTime.Parse uses the current culture. A missing start or over time keeps the
                // previous value, which is DateTime.MinValue on a new instance.
                start_time = DateTime.Parse(start_t);
            }
            string over_t = data.GetString("over_time");
            if(over_t != null)
            {
                 over_time = DateTime.Parse(over_t);
            }
            minVer = data.GetString("minver");
            usable = data.GetInt("usable", 0);
            arg = data.GetString("data");
        }

    }
}
