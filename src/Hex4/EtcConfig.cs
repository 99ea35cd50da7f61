/*
 * Declares level and miscellaneous configuration, all extending IUpdateable. IEtc holds the gacha
 * cost. ICustomLevel describes one level's energy, time, awards, item lists, star thresholds and
 * attached buff and activity data. ICustomLevelDic keys ICustomLevel entries by int, looks one up
 * by level, and has an UpdateLevelListScore step that takes an ILevelList.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IEtc : IUpdateable
	{
		int gacha_cost { get; set;}
	}

	public interface ICustomLevel : IUpdateable
	{
		int energy  { get; set;}
		string bg { get; set;}
		int level  { get; set;}
		int maxtime  { get; set;}
		int basic_award_num  { get; set;}
		int star_3_award_num  { get; set;}
		string star_3_award_type  { get; set;}
		string basic_award_type { get; set;}
		int energy_award  { get; set;}
		int coin_award  { get; set;}
		int best_char  { get; set;}
		int first_award	 { get; set;}
		int best_award	 { get; set;}
		string level_target  { get; set;}
		string bossName { get; set;}
		/// <summary>
		/// These three item lists are get-only, so callers change their contents rather than
		/// replace the lists.
		/// </summary>
		System.Collections.Generic.List<Custem_Level_Item> prepareItem { get; }
		System.Collections.Generic.List<Custem_Level_Item> prepareItemRetry { get; }
		System.Collections.Generic.List<Custem_Level_Item> stageItem { get; }
		/// <summary>
		/// starThresholds is get-only as well, so callers edit it in place.
		/// </summary>
		System.Collections.Generic.List<int> starThresholds { get; }
		IBuffDic buffDic { get; set;}
		IActivity activity { get; set;}
	}


	public interface ICustomLevelDic : IUpdateable
	{
		System.Collections.Generic.Dictionary<int,ICustomLevel> customLevels { get; }
		ICustomLevel GetItemByLevel(int level);
		void UpdateLevelListScore(ILevelList levelList);
	}
}
