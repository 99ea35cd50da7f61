/*
 * Holds one background row. Update copies "id", "picture" and "stack" into bg_id, bg_name and
 * stack_ani_id, with integers defaulting to 0. Update leaves icon_name untouched.
 */
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    public class MP_bg : IUpdateable, IMP_bg
    {
        //背景的 数字索引
        public int bg_id
        {
            get;
            set;
        }
        //背景图对应的图片名称
        public string bg_name
        {
            get;
            set;
        }
        //满屏后的展示动作
        public int stack_ani_id
        {
            get;
            set;
        }
        public string icon_name
        {
            get;
            set;
        }
        public MP_bg()
        {
        }

        //IUpdateable
        public void Update(JSONNode data)
        {
            bg_id = data.GetInt("id", 0);
            bg_name = data.GetString("picture");
            stack_ani_id = data.GetInt("stack", 0);
        }
    }
}
