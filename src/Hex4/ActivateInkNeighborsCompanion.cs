/*
 * Paints the clicked item's neighbours in its colour. Execute returns at once unless the clicked
 * Items-layer item has ItemColor. Otherwise every neighbouring item with a different ItemColor
 * takes the target colour and gets an UpdateViewColor flag. Then the companion is marked used and
 * item handling starts.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class ActivateInkNeighborsCompanion : ActivateCompanion
    {
        [Inject]
        public IEntityCache entityCache { get; set; }
        
        [Inject]
        public InitItemSignal initItem { get; set; }
        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public HitItemSignal hitItem { get; set; }
        
        public override void Execute()
        {
            if (!CanInkNeighbors(activatedIndex))
            {
                return;
            }
            
            var targetItem = board.GetItemAt(LayerId.Items, activatedIndex);
            var itemColor = targetItem.GetComponent<ItemColor>(CId.ItemColor);
            var targetColor = itemColor.id;
            var neighborIndices = board.GetNeighborIndices(activatedIndex);
            foreach (var neighborIndex in neighborIndices)
            {
                var neighborItem = board.GetItemAt(LayerId.Items, neighborIndex);
                var neighborItemColor = neighborItem.GetComponent<ItemColor>(CId.ItemColor);
                // Neighbours without ItemColor, or already in the target colour, are left alone
                // and get no view update.
                if (neighborItemColor != null && neighborItemColor.id != targetColor)
                {
                    neighborItemColor.id = targetColor;
                    neighborItem.EnsureComponent(CId.UpdateViewColor);
                }
            }

            ActivatedCompanion();
            EnterHandleItemsPhase();
        }

        private bool CanInkNeighbors(int index)
        {
            var item = board.GetItemAt(LayerId.Items, index);
            return item.HasComponent(CId.ItemColor);
        }
    }
}
