/*
 * Decides whether possible moves should be created. Execute scans the injected list of possible
 * moves and writes its answer into the injected ReturnValue. The answer is true only when the
 * round allows it, no move yields a combo of three or more items, and the two-item combos do not
 * point at more than one distinct special cell. An empty list makes both scans false, so the
 * answer then equals round.createPossibleMove.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public class CheckCreatePossibleMoves : Command
    {
        [Inject]
        public ReturnValue<bool> shouldCreatePossibleMoves { get; set; }

        [Inject]
        public List<PossibleMove> possibleMoves { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IBoard board { get; set; }

        public override void Execute()
        {
            var hasComboMove = HasNormalCombo(possibleMoves);
            var hasSeveralSpecials = HasSeveralSpecials(possibleMoves);
            shouldCreatePossibleMoves.value = round.createPossibleMove && !hasSeveralSpecials && !hasComboMove;
        }

        private bool HasNormalCombo(List<PossibleMove> possibleMoves)
        {
            bool hasCombo = false;

            for (int i = 0; i < possibleMoves.Count; i++)
            {
                var possibleMove = possibleMoves[i];

                for (int j = 0; j < possibleMove.resultingCombos.Count; j++)
                {
                    var combo = possibleMove.resultingCombos[j];

                    // Only combos of three or more items count here; two-item combos are left to
                    // HasSeveralSpecials.
                    if (combo.items.Count > 2)
                    {
                        hasCombo = true;
                        break;
                    }
                }

                // The inner break leaves only the combo loop; this check stops the outer scan as
                // well.
                if (hasCombo)
                {
                    break;
                }
            }

            return hasCombo;
        }

        private bool HasSeveralSpecials(List<PossibleMove> possibleMoves)
        {
            bool hasSeveral = false;
            int firstIndex = -1;

            for (int i = 0; i < possibleMoves.Count; i++)
            {
                var possibleMove = possibleMoves[i];

                //see if possible move has specials and no combos
                for (int j = 0; j < possibleMove.resultingCombos.Count; j++)
                {
                    var combo = possibleMove.resultingCombos[j];

                    if (combo.items.Count == 2)
                    {
                        // Uses the origin cell when its Items entity has AlwaysSwappable,
                        // otherwise the target as is. For example, specials at cells 5 and then 5
                        // keep the answer false, while 5 and then 9 make it true.
                        int index = HasSpecial(possibleMove.move.origin) ? possibleMove.move.origin : possibleMove.move.target;

                        if (firstIndex < 0)
                        {
                            firstIndex = index;
                        }
                        else if (index != firstIndex)
                        {
                            hasSeveral = true;
                            break;
                        }
                    }
                }

                if (hasSeveral)
                {
                    break;
                }
            }
            return hasSeveral;
        }

        private bool HasSpecial(int index)
        {
            Entity item = board.GetItemAt(LayerId.Items, index);
            return item.HasComponent(CId.AlwaysSwappable);
        }
    }
}
