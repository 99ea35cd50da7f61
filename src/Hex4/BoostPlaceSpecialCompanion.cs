/*
 * Base for boosts that turn the activated cell's item into a special. Execute proceeds only when
 * CanPlaceSpecial passes. AddSpecial then reinitializes the existing entity in place through the
 * overridable InitSpecial and writes it back, before the companion is marked activated and the
 * handle-items phase begins. By default InitSpecial makes a Color1 normal gem.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class BoostPlaceSpecialCompanion : BoostActivateCompanion
	{
		[Inject]
		public IItemFactory itemFactory
		{
			get;
			set;
		}

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

		public override void Execute()
		{
			if (CanPlaceSpecial(activatedIndex))
			{
				AddSpecial(activatedIndex);
				ActivatedCompanion();
				EnterHandleItemsPhase();
			}
		}

		/// <summary>
		/// Any swap-blocking item at the cell vetoes placement; otherwise one colored, non-climbing
		/// item is enough.
		/// </summary>
		protected virtual bool CanPlaceSpecial(int index)
		{
			var items = board.GetItemsAt(index);
			var swapBlocking = false;
			var hasColorItem = false;
			foreach (var item in items)
			{
				swapBlocking |= item.HasComponent(CId.SwapBlocking);
				hasColorItem |= item.HasComponent(CId.ItemColor) && !item.HasComponent(CId.Climbing);
			}
			if (swapBlocking)
			{
				return false;
			}
			else
			{
				return hasColorItem;
			}
		}

		protected virtual void AddSpecial(int index)
		{
			var automatableSpecialEntity = board.GetItemAt(LayerId.Items, index);
			InitSpecial(automatableSpecialEntity, index);
			board.SetItemAt(LayerId.Items, automatableSpecialEntity, index);
		}

		protected virtual void InitSpecial(Entity item, int index)
		{
			itemFactory.InitNormalGem(item, index, ColorId.Color1);
		}
				
	} 
}
