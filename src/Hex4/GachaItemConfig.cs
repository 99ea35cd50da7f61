/*
 * Declares gacha pool items and their lookup. Each IGachaItem has item and theme ids, percent and
 * endPercent values and an isFirst flag. IGachaItemDic resolves items within a theme by id, by
 * percent or as the first item. It also lists a pool's items or ids, draws random items with
 * exclusions, and gives a random percent.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IGachaItem : IUpdateable
	{	
		int item_id { get; set;}
		int theme_id { get; set;}
		int percent { get; set;}
		int endPercent { get; set;}
		bool isFirst { get; set;}
	}
	
	public interface IGachaItemDic : IUpdateable
	{
		IGachaItem GetGachaItemByID (int themeId, int id);
		IGachaItem GetGachItemByPercent (int themeID, int percent);
		IGachaItem GetFirstGachItem (int themeID);
		List<IGachaItem>GetGachaItemsByPoolID (int themeID);
		List<int> GetGachaItemIDsByPoolID (int themeID);
		List<int> GetGachaRandomItemsExclude (int themeID, List<int> excludeItems);
		int GetRandomPercent();
		int GetThemeIDByID(int id);
		List<int> GetAllGachaPoolID();
	}
}
