/*
 * Parses login activity configs from a JSON "content" array into a list, in array order, and into
 * an id dictionary. Update first seeds id 0 with an empty LoginConfig, and GetLoginActivity
 * returns that default for any unknown id.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
    public class LoginActivityConfigList : IUpdateable,ILoginActivityConfigList
    {
        private List<ILoginConfig> _LoginConfigs = new List<ILoginConfig>();
        //多加默认项 id=0
        private Dictionary<int, ILoginConfig> _LoginDic = new Dictionary<int, ILoginConfig>();


        public IList<ILoginConfig> LoginActivityConfigs {
            get {
                return _LoginConfigs;
            }
        }

        public ILoginConfig GetLoginActivity(int id)
        {
            if (_LoginDic.ContainsKey(id))
            {
                return _LoginDic[id];
            }
            // Depends on the id 0 entry seeded by Update; before any Update this indexer throws.
            return _LoginDic[0];
        }

        //IUpdateable
        public void Update (JSONNode data)
        {
            _LoginConfigs.Clear ();
            _LoginDic.Clear();

            _LoginDic[0] = new LoginConfig();

            JSONArray content = data.GetCollection ("content", null);
            ILoginConfig level = null;
            foreach (JSONNode lv in content) {
                level = new LoginConfig ();
                level.Update (lv);
                _LoginConfigs.Add (level);
                // A config with id 0 replaces the seeded default. With duplicate ids the
                // dictionary keeps the last one, but all of them stay in the list.
                _LoginDic [level.id] = level;
            }
        }
    }
}
