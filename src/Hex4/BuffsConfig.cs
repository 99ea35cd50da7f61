/*
 * Declares the buff configuration contracts. IBuffDic keeps IBuff entries keyed by int, looks one
 * up by id and carries a settable localization service. Each IBuff holds the fields of one buff,
 * and both interfaces extend IUpdateable.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IBuffDic : IUpdateable
	{
		ILocalizationService localizationService{get;set;}
		IDictionary<int,IBuff> buffs { get; }
		IBuff getBuffById(int id);
	}

	public interface IBuff: IUpdateable
	{
		int id{ get; set;}
		string icon { get; set;}
		int buff_type { get; set;}
		string buff_name { get; set;}
		string buff_desc { get; set;}
		int param_1 { get; set;}
		int param_2 { get; set;}
		string param_3 { get; set;}
		int score_up { get; set;}
		int speed_up { get; set;}
		int skill_up { get; set;}
		string tracking_name { get; set;}
		int discount_rate { get; set;}
	}
}
