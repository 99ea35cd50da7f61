using System.Collections.Generic;

namespace Alsanor.Hex4
{
    /// <summary>
    /// The rank list answer of the game server, read with JSON.Deserialize&lt;RankData&gt;.
    /// </summary>
    public class RankData
    {
        public List<FriendData> content = new List<FriendData>();
    }
}
