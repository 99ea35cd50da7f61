/*
 * Holds one buff entry copied from a JSON node whose keys differ from the property names:
 * "buff_des" fills buff_desc, "para_1" to "para_3" fill param_1 to param_3, "icon_name" fills icon
 * and "buff_track" fills tracking_name.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{

    public class Buff : IBuff, IUpdateable
    {
        public int id { get; set; }
        public int buff_type { get; set; }
        public string buff_name{ get; set; }
        public string buff_desc{ get; set; }
        public int param_1 { get; set; }
        public int param_2  { get; set; }
        public string param_3 { get; set; }
        public string icon { get; set; }
        public int score_up { get; set; }
        public int speed_up { get; set; }
        public int skill_up { get; set; }
        public string tracking_name { get; set; }

        public int discount_rate { get; set; }
        public void Update(JSONNode data)
        {
            id = data.GetInt("id");
            buff_type = data.GetInt("buff_type");
            buff_desc = data.GetString("buff_des");
            buff_name = data.GetString("buff_name");
            // Only the two param integers pass an explicit default of 0; the other integer reads
            // use the reader's own default.
            param_1 = data.GetInt("para_1", 0);
            param_2 = data.GetInt("para_2",0);
            param_3 = data.GetString("para_3");
            icon = data.GetString("icon_name");
            score_up = data.GetInt("score_up");
            speed_up = data.GetInt("speed_up");
            skill_up = data.GetInt("skill_up");
            tracking_name = data.GetString("buff_track");
            discount_rate = data.GetInt("discount_rate");
        }
    }
}
