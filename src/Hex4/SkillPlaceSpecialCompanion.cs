/*
 * Base for skills that place a special item when a companion is activated. Execute checks the
 * activated cell with CanPlaceSpecial; if the check passes, it calls AddSpecial,
 * ActivatedCompanion and EnterHandleItemsPhase in that order, and otherwise does nothing.
 * Subclasses either override InitSpecial to convert an item in place, or override AddSpecial and
 * use RemoveItem, initItem and AddMoveAnimation to replace it. The default converts the item into
 * a normal gem of Color1.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class SkillPlaceSpecialCompanion : ActivateCompanion
	{
		[Inject]
		public IItemFactory itemFactory { get; set; }
		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }
		[Inject]
		public MoveItemToSignal moveItemTo { get; set; }
		[Inject]
		public InitItemSignal initItem { get; set; }
		[Inject]
		public ILevel level { get; set; }
		[Inject]
		public ISkillDic skillDic { get; set; }
		[Inject]
		public IItemHelper itemHelper { get; set; }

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
		/// For a skill with a selection, the cell needs a coloured item that is not climbing and no
		/// swap-blocking item on any layer; otherwise it only has to avoid blocking or glue.
		/// Example: a coloured gem under a swap blocker fails the check.
		/// </summary>
		protected virtual bool CanPlaceSpecial(int index)
		{
			int skillId = companion.skillID;
			ISkill skillInfo = skillDic.getSkillByID(skillId);

			if (skillInfo.selection > 0)
			{
				var items = board.GetItemsAt(index);
				bool hasSwapBlocking = false;
				bool canHaveSelection = false;
				foreach (var item in items)
				{
					hasSwapBlocking |= item.HasComponent(CId.SwapBlocking);
					canHaveSelection |= item.HasComponent(CId.ItemColor) && !item.HasComponent(CId.Climbing);
				}
				return !hasSwapBlocking && canHaveSelection;
			}
			else
			{
				if (itemHelper.IsBlockingOrGlue(index))
				{
					return false;
				}
			}

			return true;
		}

		protected virtual void AddSpecial(int index)
		{
			Entity targetItem = board.GetItemAt(LayerId.Items, index);
			InitSpecial(targetItem, index);
			// The converted item is written back to the same cell on the item layer.
			board.SetItemAt(LayerId.Items, targetItem, index);
		}

		protected virtual void InitSpecial(Entity item, int index)
		{
			itemFactory.InitNormalGem(item, index, ColorId.Color1);
		}

		/// <summary>
		/// PreventScoring is ensured before the dispatch, so the removal gives no score. The entity
		/// is then read from the cell again and stripped of all components, giving subclasses an
		/// empty entity to re-initialise.
		/// </summary>
		protected Entity RemoveItem(int index)
		{
			Entity item = board.GetItemAt(LayerId.Items, index);
			item.EnsureComponent(CId.PreventScoring);
			removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options { removeView = true, spawnItem = false });
			item = board.GetItemAt(LayerId.Items, index);
			item.RemoveAllComponents();
			return item;
		}

		protected void AddMoveAnimation(Entity target, int targetIndex, float delay)
		{
			// The 1.0 delay on DelayFinishingPhase is longer than the 0.8 move duration passed
			// next.
			var delayComponent = target.EnsureComponent<Delay>(CId.DelayFinishingPhase);
			delayComponent.delay = 1.0f;
			moveItemTo.Dispatch(target, targetIndex, 0.8f, false);
			// Moving is expected to have been added by the dispatch. Its delay and easing are
			// overwritten, and a Throw event is queued with the same delay so it fires when the
			// move starts.
			var moving = target.GetComponent<Moving>(CId.Moving);
			moving.delay = delay;
			moving.equation = Alsanor.Utils.Equations.SineEaseOut;
			var events = target.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var entry = new ItemEvents.Event() { id = ItemEventId.Throw };
			entry.delay = moving.delay;
			events.events.Add(entry);
		}

		protected int GetMoveStartIndex()
		{
			// The replace companions that move items all start from this one fixed cell.
			return board.GetIndex(3, 14);
		}

		protected float GetMoveDelay(int i)
		{
			// Linear stagger: i = 0 gives 0.3 and i = 2 gives 0.9; every caller shown passes 0.
			return 0.3f + i * 0.3f;
		}

	}
}
