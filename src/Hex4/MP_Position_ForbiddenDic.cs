/*
 * Indexes forbidden-position rows from a JSON "content" array in a two-level dictionary, first by
 * animationID and then by bgID. Update clears it before reparsing. GetForbiddenPosition returns
 * null instead of throwing when either id is unknown.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
    public class MP_Position_ForbiddenDic : IUpdateable, IMP_Position_ForbiddenDic
    {
        Dictionary<int, Dictionary<int, IMP_Position_Forbidden>> _positionForbiddenDic = new Dictionary<int, Dictionary<int, IMP_Position_Forbidden>>();
        public MP_Position_ForbiddenDic ()
        {
        }
        //IMP_Position_ForbiddenDic
        public Dictionary<int, Dictionary<int, IMP_Position_Forbidden>> positionForbiddenDic {
            // The nested dictionaries are returned live, so changes made by callers alter later
            // lookups.
            get {
                return _positionForbiddenDic;
            }
        }
        public IMP_Position_Forbidden GetForbiddenPosition(int anim_id, int bg_id)
        {
            IMP_Position_Forbidden pos = null;

            Dictionary<int, IMP_Position_Forbidden> dic = null;
            // TryGetValue leaves dic null when the animation id is missing, which skips the inner
            // lookup. For animation 4 with only bg 2 stored, asking for bg 3 returns null.
            positionForbiddenDic.TryGetValue(anim_id, out dic);
            if (dic != null)
            {
                dic.TryGetValue(bg_id, out pos);
            }
            return pos;
        }

        //IUpdateable
        public void Update (JSONNode data)
        {
            positionForbiddenDic.Clear();

            JSONArray content = data.GetCollection ("content", null);
            foreach (JSONNode lv in content) {
                IMP_Position_Forbidden pos = new MP_Position_Forbidden ();
                pos.Update (lv);
                AddItem(pos);
            }
        }

        private void AddItem(IMP_Position_Forbidden pos)
        {
            // The inner dictionary is created the first time an animation id appears. A later row
            // with the same animation and bg pair replaces the earlier one.
            if (positionForbiddenDic.ContainsKey(pos.animationID) == true)
            {
                Dictionary<int, IMP_Position_Forbidden> dic = positionForbiddenDic[pos.animationID];
                dic[pos.bgID] = pos;
            }
            else
            {
                positionForbiddenDic[pos.animationID] = new Dictionary<int, IMP_Position_Forbidden>();
                positionForbiddenDic[pos.animationID][pos.bgID] = pos;
            }

        }
    }
}
