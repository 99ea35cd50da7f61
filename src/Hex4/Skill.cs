using System;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// One skill (boost) of the "skillconfig" config; each key is the property's name. While the
	/// skill is discounted, cost_1 and cost_3 give the price less discount_rate percent.
	/// </summary>
	public class Skill : ISkill
	{
		private int _cost1;
		private int _cost3;
		private bool _isDiscount;

		public int id { get; set; }
		public int skill_type { get; set; }
		public int charge { get; set; }
		public int param_1 { get; set; }
		public int param_2 { get; set; }
		public String param_3 { get; set; }
		public String effect { get; set; }
		public String detail { get; set; }
		public String detailKey { get; set; }
		public String name { get; set; }
		public int point_bonus { get; set; }
		public String icon { get; set; }
		public int costtype { get; set; }

		public int cost_1
		{
			get { return Discounted(_cost1); }
			set { _cost1 = value; }
		}

		public int cost_3
		{
			get { return Discounted(_cost3); }
			set { _cost3 = value; }
		}

		public int bossDamage { get; set; }
		public String user_guide_key { get; set; }
		public int score_base { get; set; }
		public int selection { get; set; }
		public int discount_rate { get; set; }

		public IActivity activity { get; set; }

		/// <summary>
		/// With an activity, true while now (local time) is inside its window, bounds excluded;
		/// without one, whatever was set.
		/// </summary>
		public bool IsDiscount
		{
			get
			{
				if (activity != null)
				{
					DateTime now = DateTime.Now;
					return activity.start_time < now && activity.over_time > now;
				}
				return _isDiscount;
			}
			set { _isDiscount = value; }
		}

		public void Update(JSONNode data)
		{
			id = data.GetInt("id", 0);
			skill_type = data.GetInt("skill_type", 0);
			charge = data.GetInt("charge", 0);
			param_1 = data.GetInt("param_1", 0);
			param_2 = data.GetInt("param_2", 0);
			param_3 = data.GetString("param_3", string.Empty);
			effect = data.GetString("effect", string.Empty);
			detailKey = data.GetString("detailKey", string.Empty);
			// Until SkillDic looks up the text, the detail is its key.
			detail = detailKey;
			name = data.GetString("name", string.Empty);
			point_bonus = data.GetInt("point_bonus", 0);
			icon = data.GetString("icon", string.Empty);
			costtype = data.GetInt("costtype", 0);
			_cost1 = data.GetInt("cost_1", 0);
			_cost3 = data.GetInt("cost_3", 0);
			bossDamage = data.GetInt("bossDamage", 0);
			user_guide_key = data.GetString("user_guide_key", string.Empty);
			score_base = data.GetInt("score_base", 0);
			selection = data.GetInt("selection", 0);
			discount_rate = data.GetInt("discount_rate", 0);
		}

		/// <summary>
		/// Rounded down: 99 at 15 percent off gives 84.
		/// </summary>
		private int Discounted(int cost)
		{
			if (IsDiscount && discount_rate > 0)
			{
				return cost * (100 - discount_rate) / 100;
			}
			return cost;
		}
	}
}
