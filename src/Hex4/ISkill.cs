/*
 * Declares one refreshable skill entry. It holds an id, type and charge, three params, effect,
 * detail, name and icon texts, a cost type with two costs, boss damage, a guide key, a base score,
 * selection and discount rate, a linked activity and a discount flag.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface ISkill : IUpdateable
	{
		int id { get; set; }
		int skill_type { get; set; }
		int charge { get; set; }

		int param_1 { get; set; }
		int param_2 { get; set; }
		String param_3 { get; set; }
		String effect { get; set; }
		String detail { get; set; }
		String detailKey { get; set; }
		String name { get; set; }
		int point_bonus { get; set; }
		String icon { get; set; }
		int costtype { get; set; }
		int cost_1 { get; set;}
		int cost_3 { get; set; }
		int bossDamage { get; set; }
		String user_guide_key { get; set; }
		int score_base { get; set;}
		int selection { get; set; }
		int discount_rate { get; set; }

		IActivity activity { get; set; }
		bool IsDiscount{ get; set; }
	}
}
