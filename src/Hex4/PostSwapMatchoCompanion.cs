/*
 * Runs after a swap, but only while the companion is Running or Activated. It looks for a combo at
 * the move's target cell, then at its origin. With no combo, an Activated companion drops back to
 * Ready and the UI is refreshed. With a combo, an Activated companion is triggered at that cell,
 * the item's color is sent to the color solver and a remaining move is used up.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    class PostSwapMatchoCompanion : PostSwapCompanion
    {
        [Inject]
        public ICurrentMove move { get; set; }

        [Inject]
        public FindCombosSignal findCombos { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public SolveColorsSignal solveColors { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public ActivateCompanionSignal activateCompanion { get; set; }

        [Inject]
        public UpdateGameUISignal updateGameUI { get; set; }

        public override void Execute()
        {
            if (companion.state != CompanionState.Running && companion.state != CompanionState.Activated)
            {
                return;
            }

            // The target wins when both cells form combos; -1 means neither does.
            int index = HasCombo(move.target) ? move.target : HasCombo(move.origin) ? move.origin : -1;
            if (index <= -1)
            {
                if (companion.state == CompanionState.Activated)
                {
                    companion.state = CompanionState.Ready;
                    updateGameUI.Dispatch();
                }
                return;
            }
            if (companion.state == CompanionState.Activated)
            {
                // Only the Activated state dispatches activation; a Running companion goes
                // straight to solving the color.
                activateCompanion.Dispatch(index);
            }
            Entity entity = board.GetItemAt(LayerId.Items, index);
            ColorId colorId = entity.GetComponent<ItemColor>(CId.ItemColor).id;
            List<int> solveIndices = new List<int>();
            // The color comes from the combo cell's item and is wrapped in a ReturnValue for the
            // signal.
            solveColors.Dispatch(new ReturnValue<ColorId> { value = colorId }, solveIndices);

            DecreaseRemainingMoves();
        }

        bool HasCombo(int index)
        {
            List<Combo> combos = new List<Combo>();
            List<int> changedIndices = new List<int>();
            changedIndices.Add(index);
            // The combo list is read right after Dispatch, so this reports a combo only if a
            // listener fills the list during the dispatch.
            findCombos.Dispatch(combos, changedIndices, false);
            return combos.Count > 0;
        }

    }
}
