/*
 * Acts only when the activated cell is coloured. It asks the colour solver for a colour, starting
 * from that item's colour, excludes the solved colour for the round and keeps it as the
 * companion's current colour. The companion is then set running with a move budget taken from the
 * settings, after the shared bookkeeping and the start of item handling.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BoostActivateColorLimiterCompanion : BoostActivateCompanion
    {
        [Inject]
        public SolveColorsSignal solveColors { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public ShowLightningBoltEffectSignal showLightningBoltEffectSignal { get; set; }

        public override void Execute()
        {
            if (HasColor(activatedIndex))
            {
                Entity targetItem = board.GetItemAt(LayerId.Items, activatedIndex);
                ColorId colorId = targetItem.GetComponent<ItemColor>(CId.ItemColor).id;
                List<int> coloredIndices = new List<int>();
                // The solver receives the item's colour in a mutable holder and may replace it;
                // the value read back afterwards is the one excluded and shown.
                ReturnValue<ColorId> resultColorId = new ReturnValue<ColorId>()
                {
                    value = colorId,
                };
                solveColors.Dispatch(resultColorId, coloredIndices);
                colorId = resultColorId.value;
                // One move is subtracted from the configured count, so a setting of 3 leaves 2
                // remaining moves.
                companion.remainingMoves = settings.colorLimiterCompanionMovesActive - 1;
                round.AddExcludesColor(colorId);
                companion.currentColor = colorId;
                showLightningBoltEffectSignal.Dispatch(ItemEventId.ElectricBolt, targetItem, coloredIndices, colorId);

                ActivatedCompanion();
                EnterHandleItemsPhase();
                companion.state = CompanionState.Running;
            }
        }
    }
}
