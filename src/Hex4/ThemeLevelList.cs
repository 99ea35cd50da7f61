/*
 * Loads theme rows from the content array, sorts them by start level, and finds themes by level or
 * by id.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    public class ThemeLevelList:IThemeLevelList, IUpdateable
    {
        List<IThemeLevel> _themeLevels = new List<IThemeLevel>();

        public List<IThemeLevel> themeLevels
        {
            get
            {
                return _themeLevels;
            }
        }

        /// <summary>
        /// Relies on the sort done in Update and returns the last theme whose start is at or below
        /// level. For example, starts 0, 20, 40 with level 25 give the second theme. A level below
        /// every start gives null.
        /// </summary>
        public IThemeLevel getThemeByLevel(int level)
        {
            IThemeLevel themeData = null;
            for (int i = 0; i < themeLevels.Count; i++)
            {
                IThemeLevel data = themeLevels[i];
                if (level >= data.start_level)
                {
                    themeData = data;
                }
            }
            return themeData;
        }

        /// <summary>
        /// Returns the first theme with the id, or null.
        /// </summary>
        public IThemeLevel getThemeByID(int id)
        {
            for (int i = 0; i < themeLevels.Count; i++)
            {
                IThemeLevel data = themeLevels[i];
                if(data.themeID==id)
                {
                    return data;
                }
            }
            return null;
        }

        public void Update(JSONNode data)
        {
            themeLevels.Clear();
            JSONArray contentArray=data.GetCollection("content");
            foreach (JSONNode node in contentArray)
            {
                IThemeLevel theme = new ThemeLevel();
                theme.Update(node);
                themeLevels.Add(theme);
            }
            // The sort lets getThemeByLevel take the last match. List.Sort is not stable, so
            // themes that share a start level may end up in any order.
            themeLevels.Sort(delegate(IThemeLevel a, IThemeLevel b)
            {
                return a.start_level.CompareTo(b.start_level);
            }
            );
        }
    }
}
