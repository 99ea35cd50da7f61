/*
 * Parses one theme row into its zero-based start level, its id, its name key and a list of mini
 * ids.
 */
using System;
using Alsanor.Foundation.Json;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    public class ThemeLevel : IThemeLevel, IUpdateable
    {
        private List<int> _miniID = new List<int>();
        public int start_level{ get; set; }
        public int themeID{ get; set; }
        public string themeName{ get; set; }
        public string themeName_key{ get; set; }//多語系字典key
        public List<int> miniID
        {
            get
            {
                return _miniID;
            }
        }

        public void Update(JSONNode data)
        {
            start_level = data.GetInt("start");
            // start is one-based in the data, so start 21 becomes 20. ThemeLevelList compares this
            // value directly with the level it is given.
            start_level -= 1;
            themeID = data.GetInt("id");
            themeName_key = data.GetString("name");
            InitMiniID(data.GetString("mini_id"));
        }

        private void InitMiniID(string miniIDstr)
        {
            miniID.Clear();
            // Splits on '|' and parses each part with int.Parse, so "3|7" gives 3 and 7. An empty
            // or non-numeric part throws FormatException.
            string[] miniIDAry=miniIDstr.Split('|');
            for (int i = 0; i < miniIDAry.Length; i++)
            {
                int id=int.Parse(miniIDAry[i]);
                miniID.Add(id);
            }
        }
    }
}
