/*
 * Holds the unlock requirements parsed from a JSON "content" array, in array order, and looks them
 * up by level number. Update clears the list first, so each call replaces the previous data.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4 {
    // 关卡解锁列表
    public class LevelUnlockList : IUpdateable, ILevelUnlockList
    {
        private List<ILevelUnlock> _levelUnlocks = new List<ILevelUnlock>();

        public IList<ILevelUnlock> levelUnlocks {
            get {
                // Returns the stored list itself, so changes made by callers affect later lookups.
                return _levelUnlocks;
            }
        }

        public LevelUnlockList ()
        {
        }

        //IUpdateable
        public void Update (JSONNode data)
        {
            levelUnlocks.Clear ();
            JSONArray content = data.GetCollection ("content", null);
            foreach (JSONNode lv in content) {
                ILevelUnlock level = new LevelUnlock ();
                level.Update (lv);
                levelUnlocks.Add (level);
            }

        }

        public ILevelUnlock GetLevelUnlockConfig (int level)
        {

            ILevelUnlock levelUnlock = null;
            // Scans in order and returns the first entry whose levelNO matches, or null when none
            // does.
            for (int i = 0; i < levelUnlocks.Count; i++) {
                levelUnlock = levelUnlocks [i];
                if (levelUnlock.levelNO == level) {
                    return levelUnlock;
                }
            }
            return null;
        }
    }
}
