/*
 * Recolors every item of the tapped item's color to the boost's current color. This happens only
 * when the tapped item's color differs from boost.currentColor. Each board item with the old color
 * takes the new id and is flagged UpdateViewColor, then setNewCompanionColor is dispatched.
 */
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public class BoostColorChangerCompanion : strange.extensions.command.impl.Command
	{
		[Inject]
		public int index
		{ get; set; }

		[Inject]
		public IBoard board
		{ get; set; }


		[Inject]
		public IBoost boost
		{ get; set; }

		[Inject]
		public IColors colors
		{ get; set; }

		[Inject]
		public SetNewCompanionColorSignal setNewCompanionColor
		{ get; set; }

		public override void Execute()
		{
			Entitas.Entity entity = board.GetItemAt(LayerId.Items, index);

			if(entity!=null && entity.HasComponent(CId.ItemColor))
			{
				ItemColor itemColor = entity.GetComponent<ItemColor>(CId.ItemColor);
				ColorId oldColor = itemColor.id;
				if(itemColor.id != boost.currentColor)
				{			
					// Visits board indices 0 up to allIndices.Count - 1 and skips cells without an
					// item.
					for (int i = 0; i < board.allIndices.Count; i++)
					{
						Entitas.Entity board_entity = board.GetItemAt(LayerId.Items, i);
						if (board_entity == null)
							continue;
				
						ItemColor board_itemColor = board_entity.GetComponent<ItemColor>(CId.ItemColor);
						if (board_itemColor!=null && board_itemColor.id == oldColor)
						{
							board_itemColor.id = boost.currentColor;
							board_entity.EnsureComponent(CId.UpdateViewColor);
						}
					}

					itemColor.id = boost.currentColor;
					
					entity.EnsureComponent(CId.UpdateViewColor);

					setNewCompanionColor.Dispatch();

				}
			}
			
		}		
	}
}
