using System;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// One reward of the "reward_config" config; each key is the property's name. type is what
	/// is given (the FloatingItemInfo.ItemType number: currency, energy, coins, tickets, ...) and
	/// num how much. desc is the text key "desc_key" unless the row has its own "desc".
	/// </summary>
	public class Reward : IReward
	{
		public int id { get; set; }
		public int num { get; private set; }
		public int type { get; set; }
		public String icon { get; set; }
		public String name { get; set; }
		public String desc { get; set; }
		public String desc_key { get; set; }

		public void Update(JSONNode data)
		{
			id = data.GetInt("id", 0);
			num = data.GetInt("num", 0);
			type = data.GetInt("type", 0);
			icon = data.GetString("icon", string.Empty);
			name = data.GetString("name", string.Empty);
			desc_key = data.GetString("desc_key", string.Empty);
			desc = data.GetString("desc", desc_key);
		}
	}
}
