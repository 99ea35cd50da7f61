/*
 * Declares dice buff configuration. IDiceBuffDic keeps a dice list and a bonus list, refreshes
 * bonuses from a JSONNode, and picks entries by percent or at random. Each IDiceBuff holds an item
 * id, percent, rare_type and a boss_only flag.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IDiceBuffDic : IUpdateable
	{
		List<IDiceBuff> diceBuffList{get;}
		List<IDiceBuff> bonusBuffList{get;}
		void UpdateBonus(JSONNode data);
		IDiceBuff GetDiceBuff(int percent);
		IDiceBuff GetBonusBuff(int percent);
		IDiceBuff GetRandomBonusBuff(bool is_gold,bool hasBoss);
	}

	public interface IDiceBuff: IUpdateable
	{
		int item_id{ get; set;}

		int percent{ get; set;}

		int rare_type{ get; set;}

		bool boss_only { get; set;}
	}
}
