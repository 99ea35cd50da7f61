/*
 * Draws a random dice buff, gold or normal and adjusted for whether the current level has a boss,
 * turns it into a one-count level item, and dispatches that item.
 */
using Alsanor.ThreadSafe;

namespace Alsanor.Hex4
{
	public class GetLuckyBonus : strange.extensions.command.impl.Command 
	{
		[Inject]
		public bool isGoldBonus {get;set;}

		[Inject]
		public IBuffDic buffdic {get;set;}
		
		[Inject]
		public IDiceBuffDic diceBuffDic { get; set; }

		[Inject]
		public LuckyBonusResultSignal bonusResult { get; set; }

		[Inject]
		public ILevelList levelList { get; set; }
		
		public GetLuckyBonus()
		{}

		public override void Execute()
		{
			IDiceBuff newBuff = diceBuffDic.GetRandomBonusBuff(isGoldBonus, levelList.level.hasBoss);

			IBuff buff = buffdic.getBuffById(newBuff.item_id);
			Custem_Level_Item item = GetDiceItem(newBuff.item_id);
			item.rare = newBuff.rare_type;

			bonusResult.Dispatch(item);
		}

		/// <summary>
		/// Copies the matching buff's id, name, description, icon and tracking name into a new item
		/// with num 1; an id of zero or below returns null.
		/// </summary>
		private Custem_Level_Item GetDiceItem(int item_id)
		{
			if (item_id <= 0)
			{
				return null;
			}

			Custem_Level_Item item = new Custem_Level_Item();
			IBuff buff = buffdic.getBuffById(item_id);
			item.item_id = buff.id;
			item.item_desc = buff.buff_desc;
			item.num = 1;
			item.item_name = buff.buff_name;
			item.item_icon = buff.icon;
			item.tracking_name = buff.tracking_name;

			return item;
		}
	}
}
