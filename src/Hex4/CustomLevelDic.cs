/*
 * Holds every custom level parsed from the content array, keyed by its zero-based level number.
 * Update gives each level the buff table and an activity before parsing it, because item discounts
 * are resolved during parsing. UpdateLevelListScore later copies star thresholds onto a level list
 * whose numbers are one-based.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Hex4 {
	public class CustomLevelDic : IUpdateable,ICustomLevelDic
	{
        private Dictionary<int, ICustomLevel> _customLevels
            = new Dictionary<int, ICustomLevel>();

		[Inject]
		public IBuffDic buffDic{ get; set;}
        [Inject]
        public IActivityConfig activityConfig { get; set; }
		
		public Dictionary<int,ICustomLevel> customLevels
		{
			get{
				return _customLevels;
			}
		}
		
		public void Update(JSONNode data) {
			customLevels.Clear();
            JSONArray content=data.GetCollection("content");
            
            foreach (JSONNode obj in content)
            {
                ICustomLevel item=new CustomLevel();
                //buff道具
                item.buffDic=buffDic;
                // Activity 6 is fetched and attached before item.Update, because GetLevelItem
                // hands it to discounted items while parsing.
                item.activity = activityConfig.GetActivity(6);
                
                item.Update(obj);
                // A later row with the same level number replaces the earlier one.
                customLevels[item.level] = item;
            }
		}
		
		/// <summary>
		/// Returns null when no level is stored under the zero-based number.
		/// </summary>
		public ICustomLevel GetItemByLevel(int level)
		{
			ICustomLevel item = null;
			customLevels.TryGetValue (level, out item);
			return item;
		}

        public void UpdateLevelListScore(ILevelList levelList)
        {
            for (int i = 0; i < levelList.levels.Count; i++)
            {
                ILevel level=levelList.levels[i];
                ICustomLevel customLevel = null;
                // levelNum is one-based, so levelNum 5 looks up key 4.
                customLevels.TryGetValue(level.levelNum - 1,out customLevel);

                //控制是否有星级设定与staticData同步
                if (customLevel != null)
                {
                    // Only levels with exactly three thresholds overwrite the list's values.
                    // Levels without star data keep their existing thresholds.
                    if (customLevel.starThresholds.Count == 3)
                    {
                        level.starThresholds = customLevels[level.levelNum - 1].starThresholds;
                    }
                }
            }
        }
	}
}
