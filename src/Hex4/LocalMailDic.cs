/*
 * Indexes mail entries from a JSON "content" array by their "mid" string. GetMailByID returns the
 * matching entry, or null when the id is unknown. Update clears the index before each reparse.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4 {
    public class LocalMailDic : IUpdateable, ILocalMailDic
    {
        Dictionary<string,LocalMailData> mailDic = new Dictionary<string, LocalMailData>();

        public LocalMailDic ()
        {
        }
        //ILocalMailDic
        public LocalMailData GetMailByID(string id)
        {
            if (mailDic.ContainsKey(id))
            {
                return mailDic[id];
            }
            return null;
        }

        //IUpdateable
        public void Update (JSONNode data)
        {
            mailDic.Clear();

            JSONArray content = data.GetCollection ("content", null);
            foreach (JSONNode lv in content) {
                LocalMailData mail = new LocalMailData();
                // A missing "mid" becomes the empty string, and a later entry with the same mid
                // replaces the earlier one in mailDic.
                mail.mid = lv.GetString ("mid", string.Empty);
                mail.reward_id = lv.GetInt ("reward_id", 0);
                mail.desc_key = lv.GetString ("desc", string.Empty);
                mail.title_key = lv.GetString ("title", string.Empty);

                mailDic [mail.mid] = mail;
            }

        }
    }
}
