/*
 * Acts only when the activated cell holds a coloured item. It hits every item-layer cell of that
 * colour, shows a lightning bolt from the activated item to those cells, and hits their
 * neighbours. It then runs the shared companion bookkeeping and starts item handling. If the cell
 * holds no coloured item, the command does nothing.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public class BoostActivateColorCollectCompanion : BoostActivateCompanion
    {
        [Inject]
        public HitAllLayersSignal hitAllLayers { get; set; }

        [Inject]
        public HitNeighborsSignal hitNeighbors {get;set;}

        [Inject]
        public ShowLightningBoltEffectSignal showLightningBoltEffectSignal { get; set; }

        public override void Execute()
        {
            if (HasColor(activatedIndex))
            {
                Entity targetItem = board.GetItemAt(LayerId.Items, activatedIndex);
                ColorId colorToCollect = targetItem.GetComponent<ItemColor>(CId.ItemColor).id;
                List<int> coloredIndices = new List<int>();
                // The activated cell has the colour being collected, so it is hit and included in
                // the bolt targets as well.
                for (int i = 0; i < board.count; i++)
                {
                    Entity item = board.GetItemAt(LayerId.Items, i);
                    if (item != null && item.HasComponent(CId.ItemColor))
                    {
                        ItemColor itemColor = item.GetComponent<ItemColor>(CId.ItemColor);
                        if (colorToCollect == itemColor.id)
                        {
                            hitAllLayers.Dispatch(i, false);
                            coloredIndices.Add(i);
                        }
                    }
                }
                showLightningBoltEffectSignal.Dispatch(ItemEventId.ElectricBolt, targetItem, coloredIndices, colorToCollect);
                // Neighbour hits are dispatched once for the complete list, after every matching
                // cell has been hit.
                hitNeighbors.Dispatch(coloredIndices, false);

                ActivatedCompanion();
                EnterHandleItemsPhase();
            }
        }
    }
}
