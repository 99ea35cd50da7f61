/*
 * Declares character records and their lookup list, both extending IUpdateable. ICharacterInfo
 * holds one character's fields, including item_1 to item_4, a getItemsID list accessor and an
 * avatar type. ICharacterInfoList keys characters by int and finds one by id or by mini id. It
 * also answers avatar queries that take id lists or a level, and carries a localization service
 * that is set from outside.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using UnityEngine;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public interface ICharacterInfo : IUpdateable
	{
		string way_toget { get; set;}
		bool visible { get; set;}
		string desc { get; set;}
		string desc_key { get; set;}
		int themeID { get; set;}
		int item_1 { get; set;}
		int item_2 { get; set;}
		int item_3 { get; set;}
		int item_4 { get; set;}
		string avatar_name { get; set;}
		int miniChar { get; set;}
		int id { get; set;}
		string default_icon { get; set;}
		List<int> getItemsID();
		string getAvatarName();
		string themeName { get; set;}
		int default_skill { get; set;}
		int auto_got_avatar_id { get; set;}
		int unlock_level { get; set;}
		int GetAvatarType();
	}

	public interface ICharacterInfoList : IUpdateable
	{
		Dictionary<int, ICharacterInfo> characters { get; }
		ILocalizationService localizationService { get; set; }
		ICharacterInfo GetCharacterByID(int id);
		ICharacterInfo GetCharacterByMiniID(int miniId);
		List<KeyValuePair<ICharacterInfo, bool>> GetAvatarMapOfType(IList<int> gotIDs, List<int> allMini, int avatarType);
		List<int> GetAllAvatarID(List<int> gotIDs, List<int> allMini);
		List<int> GetAvatarTypes(List<int> avatarIDs);
		int GetAvatarType(int avatarID);
		List<int> GetOpenAvatarIDByLevel(int level);
		int GetCurrentOpenAvatarIDByLevel(int level);
	}
}
