/*
 * Clears every item of the clicked item's colour. Each matching Items-layer tile is hit on all its
 * layers without boost. A lightning effect runs from the clicked item to those tiles, and then the
 * neighbours of all cleared tiles are hit. Nothing happens when the clicked tile has no ItemColor.
 * Otherwise the companion is marked used and the item-handling phase begins.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    public class ActivateColorCollectCompanion : ActivateCompanion
    {
        [Inject]
        public HitAllLayersSignal hitAllLayers { get; set; }

        [Inject]
        public HitNeighborsSignal hitNeighbors { get; set; }
        [Inject]
        public ShowLightningBoltEffectSignal showLightningBoltEffectSignal { get; set; }

        public override void Execute()
        {
            if (HasColor(activatedIndex))
            {
                skillType = CompanionTypeId.ColorCollect;
                var targetItem = board.GetItemAt(LayerId.Items, activatedIndex);
                var targetColor = targetItem.GetComponent<ItemColor>(CId.ItemColor).id;
                var cleanIndices = new List<int>();

                // Every index from 0 to board.count - 1 is scanned, so the clicked tile itself
                // also lands in cleanIndices.
                for (int i = 0; i < board.count; ++i)
                {
                    var item = board.GetItemAt(LayerId.Items, i);
                    if (item != null && item.HasComponent(CId.ItemColor))
                    {
                        var itemColor = item.GetComponent<ItemColor>(CId.ItemColor);
                        if (targetColor == itemColor.id)
                        {
                            hitAllLayers.Dispatch(i, false); // false because we don' want to boost the destruction
                            cleanIndices.Add(i);
                        }
                    }
                }
                showLightningBoltEffectSignal.Dispatch(ItemEventId.ElectricBolt, targetItem, cleanIndices, targetColor);
                // Neighbours are hit once, after all same-coloured tiles are collected, using the
                // whole list in a single dispatch.
                hitNeighbors.Dispatch(cleanIndices, false);

                ActivatedCompanion();
                EnterHandleItemsPhase();
            }
        }
    }
}
