/*
 * Turns the activated cell into a special item, but only when the cell holds a colored,
 * non-climbing item and no swap blocker. AddSpecial removes and scores the current item along with
 * its view. It then lets the overridable InitSpecial set up the items-layer entity at that index
 * (a Color1 gem here) and stores it back on the board.
 */
using Alsanor.Utils;
using Entitas;

namespace Alsanor.Hex4
{
    public class ActivatePlaceSpecialCompanion : ActivateCompanion
    {
		[Inject]
		public IItemFactory itemFactory { set; get;}

		[Inject] 
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

		public override void Execute()
		{
			// When the check fails, ActivatedCompanion and the phase change are both skipped.
			if(CanPlaceSpecial(activatedIndex))
			{
				AddSpecial(activatedIndex);
				ActivatedCompanion();
				EnterHandleItemsPhase();
			}
        }

		private bool CanPlaceSpecial(int index)
        {
			var items = board.GetItemsAt(index);
			bool containsSwapBlocker = false;
			bool containsColoredItem = false;
			foreach (var item in items)
			{
				containsSwapBlocker = containsSwapBlocker || (item.HasComponent(CId.SwapBlocking));
				containsColoredItem = containsColoredItem || (item.HasComponent(CId.ItemColor) && !item.HasComponent(CId.Climbing));
			}
			if (containsSwapBlocker)
				return false;
			return containsColoredItem;
		}

		protected virtual void AddSpecial(int index)
		{
			Entity item = board.GetItemAt(LayerId.Items, index);
			removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options(){removeView = true, spawnItem = false});
			// The items-layer entity is read again after the removal dispatch, so InitSpecial
			// works on whatever entity the board holds at that index at this point.
			item = board.GetItemAt(LayerId.Items, index);
			InitSpecial(item, index);
			board.SetItemAt(LayerId.Items, item, index);
        }

		protected virtual void InitSpecial(Entity item, int index)
		{
			itemFactory.InitNormalGem(item, index, ColorId.Color1);
		}

    }
}
