/*
 * Holds one avatar weighting row. Update copies "id" to avatar_id, "pic_id" to bg_id, "weight" to
 * appear_weight, "pr" to init_percent and "picture" to init_animation, each 0 when absent.
 */
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
    public class MP_AvatarWeight : IUpdateable,IMP_AvatarWeight
    {
        public int avatar_id {
            get;
            set;
        }
        public int bg_id {
            get;
            set;
        }
        public int appear_weight {
            get;
            set;
        }
        public int init_percent {
            get;
            set;
        }
        public int init_animation {
            get;
            set;
        }

        public MP_AvatarWeight ()
        {
        }

        //IUpdateable
        public void Update (JSONNode data)
        {
            // MP_AvatarWeightDic groups rows under bg_id and indexes single rows by avatar_id.
            avatar_id = data.GetInt ("id", 0);
            bg_id = data.GetInt("pic_id", 0);
            appear_weight = data.GetInt ("weight", 0);
            init_percent = data.GetInt ("pr", 0);
            init_animation = data.GetInt ("picture", 0);
        }
    }
}
