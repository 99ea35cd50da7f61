/*
 * Excludes one colour from the round for a number of moves. The clicked colour goes through
 * solveColors, which can replace it and fills solvedIndices. The resulting colour is added to the
 * round's excluded colours and kept as companion.currentColor. remainingMoves comes from settings.
 * MoveEndColorLimiterCompanion lifts the exclusion once remainingMoves reaches 0.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    public class ActivateColorLimiterCompanion : ActivateCompanion
    {
        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public SolveColorsSignal solveColors { get; set; }
        [Inject]
        public ShowLightningBoltEffectSignal showLightningBoltEffectSignal { get; set; }
        public override void Execute()
        {
            if (HasColor(activatedIndex))
            {
                //solver

                skillType = CompanionTypeId.ColorLimiter;
                var targetItem = board.GetItemAt(LayerId.Items, activatedIndex);
                var targetColor = targetItem.GetComponent<ItemColor>(CId.ItemColor).id;
                var solvedIndices = new List<int>();
                // The colour is wrapped in ReturnValue so the solver can write back a different
                // colour, which is read right after the dispatch.
                var colorSolved = new ReturnValue<ColorId>()
                {
                    value = targetColor
                };

                solveColors.Dispatch(colorSolved, solvedIndices);

                targetColor = colorSolved.value;

                //配置当前次数
                companion.remainingMoves = settings.colorLimiterCompanionMovesActive - 1;
                round.AddExcludesColor(targetColor);
                companion.currentColor = targetColor;

                showLightningBoltEffectSignal.Dispatch(ItemEventId.ElectricBolt, targetItem, solvedIndices, targetColor);
                ActivatedCompanion();
                EnterHandleItemsPhase();

                // This is set last, after companion.Reset() has already run inside
                // ActivatedCompanion.
                companion.state = CompanionState.Running;


            }
        }
    }
}
