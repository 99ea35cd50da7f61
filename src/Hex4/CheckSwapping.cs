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
	/// (ProcessCombosSignal), and hands the board to the phase that handles the items.
	/// </summary>
	public class CheckSwapping : Command
	{
		[Inject]
		public ICurrentMove move { get; set; }

		[Inject]
		public IBoard board { get; set; }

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
		public BoostPostSwapCompanionSignal boostPostSwapCompanion { get; set; }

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
			boostPostSwapCompanion.Dispatch();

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
