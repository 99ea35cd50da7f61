/*
 * Reads one unlock requirement from JSON: the level number from "id", friend points from "fp" and
 * coins from "coin", each 0 when absent.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4 {
    // 关卡解锁
    public class LevelUnlock : IUpdateable, ILevelUnlock
    {
        public int levelNO {
            get;
            set;
        }
        public int needFriendPoint {
            get;
            set;
        }
        public int needCoin {
            get;
            set;
        }

        public LevelUnlock ()
        {
        }

        //IUpdateable
        public void Update (JSONNode data)
        {
            levelNO = data.GetInt ("id", 0);
            needFriendPoint = data.GetInt ("fp", 0);
            needCoin = data.GetInt ("coin", 0);
        }
    }
}
