using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Decides on the swap the board has just shown (CheckSwappingSignal, when RenderSnappingIn
	/// has finished; ICurrentMove holds the two cells, their items already swapped). A swap that
	/// makes no combo through either cell and moves no special (AlwaysSwappable) is reverted
	/// (RevertSwappingSignal) and costs no move. Any other swap is the player's move: it uses a
	/// move (the round's and the statistics'), starts the move's counters (cascades, the passive
	/// skills' record), reloads what reloads after a swap (ReloadAfterSwap), tells the tutorial and
	/// the companion's post-swap skills, sets off a swapped special (Activated from the other
	/// cell, with the other item's colour; it dissolves after it has fired) and the combos
	/// (ProcessCombosSignal), and hands the board to the phase that handles the items. Two swapped
	/// specials that merge (Merge) go to the Merging phase instead, which then hands on to it, and
	/// the merged special goes off there.
	/// </summary>
	public class CheckSwapping : Command
	{
		/// <summary>Seconds into the Merging phase when the target's special becomes the merged one.</summary>
		private const float MERGE_DELAY = 0.3f;

		[Inject]
		public ICurrentMove move { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

		[Inject]
		public ReloadAfterSwap reloadAfterSwap { get; set; }

		[Inject]
		public FindCombosSignal findCombos { get; set; }

		[Inject]
		public RevertSwappingSignal revertSwapping { get; set; }

		[Inject]
		public ProcessCombosSignal processCombos { get; set; }

		[Inject]
		public EnterHandleItemsSignal enterHandleItems { get; set; }

		[Inject]
		public TutorialGemSwapSignal tutorialGemSwap { get; set; }

		[Inject]
		public PostSwapCompanionSignal postSwapCompanion { get; set; }

		[Inject]
		public UpdateGameUISignal updateGameUI { get; set; }

		public override void Execute()
		{
			int origin = move.origin;
			int target = move.target;
			Entity originItem = board.GetItemAt(LayerId.Items, origin);
			Entity targetItem = board.GetItemAt(LayerId.Items, target);

			var combos = new List<Combo>();
			findCombos.Dispatch(combos, new List<int> { origin, target }, false);
			bool originSpecial = IsSpecial(originItem);
			bool targetSpecial = IsSpecial(targetItem);

			if (combos.Count == 0 && !originSpecial && !targetSpecial)
			{
				revertSwapping.Dispatch();
				return;
			}

			round.moves += 1;
			roundStats.moves += 1;
			round.lastActionType = LastActionType.Swap;
			round.createPossibleMove = true;
			round.cascades = 0;
			passiveSkillDataPerRound_Game.ResetAtCombo();
			reloadAfterSwap.Execute();

			tutorialGemSwap.Dispatch();
			postSwapCompanion.Dispatch();

			if (originSpecial && targetSpecial && Merge(originItem, targetItem))
			{
				// The merged special goes off once the Merging phase has made it and hands on.
				enterHandleItems.AddOnce(() => Activate(targetItem, origin, null));
				updateGameUI.Dispatch();
				phases.Enter(PhaseType.Merging);
				return;
			}
			if (originSpecial)
			{
				Activate(originItem, target, targetItem);
			}
			if (targetSpecial)
			{
				Activate(targetItem, origin, originItem);
			}
			if (combos.Count > 0)
			{
				processCombos.Dispatch(combos);
			}

			updateGameUI.Dispatch();
			enterHandleItems.Dispatch();
		}

		private static bool IsSpecial(Entity item)
		{
			return item != null && item.HasComponent(CId.AlwaysSwappable) && item.HasComponent(CId.Activatable);
		}

		/// <summary>
		/// Two specials that merge (AutoMerging) on a level with superMergingEnabled make the special
		/// of their pair in the target cell: the one in the origin cell leaves the board unscored,
		/// the other turns into the merged special in the Merging phase (DelayedMerging).
		/// </summary>
		private bool Merge(Entity originItem, Entity targetItem)
		{
			if (!level.superMergingEnabled || !originItem.HasComponent(CId.AutoMerging) || !targetItem.HasComponent(CId.AutoMerging))
			{
				return false;
			}
			string merged = MergedType(originItem.GetComponent<ItemType>(CId.ItemType).id, targetItem.GetComponent<ItemType>(CId.ItemType).id);
			if (merged == null)
			{
				return false;
			}
			originItem.EnsureComponent(CId.PreventScoring);
			removeAndScoreItem.Dispatch(originItem, new RemoveAndScoreItem.Options());
			targetItem.AddComponent<DelayedMerging>(CId.DelayedMerging).AddStep(MERGE_DELAY, merged);
			roundStats.supersMerged += 1;
			return true;
		}

		/// <summary>
		/// The board code of the special that two specials merge into (ItemFactory's merged types, each
		/// scored as its two parts), null for none: two Line Droids have none.
		/// </summary>
		private static string MergedType(ItemTypeId a, ItemTypeId b)
		{
			if (a > b)
			{
				return MergedType(b, a);
			}
			if (a == ItemTypeId.Bullet)
			{
				return b == ItemTypeId.Bomb ? "Z" : b == ItemTypeId.Rainbow ? "X" : null;
			}
			if (a == ItemTypeId.Bomb)
			{
				return b == ItemTypeId.Bomb ? "B" : b == ItemTypeId.Rainbow ? "Y" : null;
			}
			return a == ItemTypeId.Rainbow && b == ItemTypeId.Rainbow ? "R" : null;
		}

		/// <summary>The special goes off as if it came from the other cell, in the other item's colour.</summary>
		private static void Activate(Entity special, int fromIndex, Entity other)
		{
			Activated activated = special.EnsureComponent<Activated>(CId.Activated);
			activated.fromIndex = fromIndex;
			ItemColor otherColor = other != null ? other.GetComponent<ItemColor>(CId.ItemColor) : null;
			activated.color = otherColor != null ? otherColor.id : ColorId.None;
			special.RemoveComponent(CId.ToActivateOnceOnHit);
			if (special.HasComponent(CId.DissolveAfterActivation) && special.HasComponent(CId.Hitpoints))
			{
				special.EnsureComponent<Damage>(CId.Damage).destroy = true;
			}
		}
	}
}
