/*
 * Indexes background rows from a JSON "content" array by bg_id. Update clears the index before
 * each reparse, and a later row with the same id replaces an earlier one.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    public class MP_bgDic : IUpdateable, IMP_bgDic
    {
        private Dictionary<int, IMP_bg> _bgDic = new Dictionary<int, IMP_bg>();
        public MP_bgDic()
        {
        }
        //IMP_bgDic
        public Dictionary<int, IMP_bg> bgDic
        {
            get
            {
                return _bgDic;
            }
        }
        
        public IMP_bg GetBgByID(int id)
        {
            // Throws KeyNotFoundException for an id that was not loaded; bgDic exposes the stored
            // dictionary itself.
            return bgDic[id];
        }

        //IUpdateable
        public void Update(JSONNode data)
        {
            bgDic.Clear();

            JSONArray content = data.GetCollection("content", null);
            foreach (JSONNode lv in content)
            {
                IMP_bg bg = new MP_bg();
                bg.Update(lv);
                bgDic[bg.bg_id] = bg;
            }
        }
    }
}
