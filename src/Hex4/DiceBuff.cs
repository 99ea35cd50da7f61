/*
 * Holds one dice buff row: its id, weight and rarity, plus a boss-only flag that is true only when
 * boss_only equals 1.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public class DiceBuff:IUpdateable,IDiceBuff
	{
		public DiceBuff () {}

		public int item_id
		{ 		
			get; 		
			set; 		
		}
		
		public int percent
		{ 		
			get; 		
			set; 		
		}

		public int rare_type
		{ 		
			get; 		
			set; 		
		}

		public bool boss_only
		{ 		
			get; 		
			set; 		
		}


		public void Update(JSONNode data)
		{
			item_id=data.GetInt("buff_id");
			percent=data.GetInt("weight");
			rare_type = data.GetInt("rare_type");
			boss_only = data.GetInt ("boss_only") == 1;
		}


	}
}
