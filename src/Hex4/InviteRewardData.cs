using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    /// <summary>
    /// The player's invite rewards (IUser.inviteReward). Nothing in the sources reads a member of
    /// it, so it only keeps the saved data it was given: Export writes back what Update read.
    /// </summary>
    public class InviteRewardData
    {
        private JSONNode _data;

        public InviteRewardData()
        {
        }

        public void Update(JSONNode data)
        {
            _data = data;
        }

        public IDictionary<string, object> Export()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            JSONObject saved = _data != null ? _data.AsDictionary() : null;
            if (saved != null)
            {
                foreach (KeyValuePair<string, JSONNode> pair in saved)
                {
                    result[pair.Key] = pair.Value;
                }
            }
            return result;
        }
    }
}
