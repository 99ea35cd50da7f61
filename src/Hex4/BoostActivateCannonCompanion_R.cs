/*
 * Converts the coloured items returned by the board's random search into cannon gems, keeping each
 * item's colour. AddSpecial is overridden to call InitSpecial straight away, so the converted
 * items come from the search rather than from the selected cell.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BoostActivateCannonCompanion_R : BoostPlaceSpecialCompanion
    {
        [Inject]
        public IColors colors { get; set; }

        protected override void AddSpecial(int index)
        {
            this.InitSpecial(null, 0);
        }

        protected override void InitSpecial(Entity item, int index)
        {
            Dictionary<int, Entity> candidates = board.FindRandomItemWithComponent(LayerId.Items, CId.ItemColor);
            int i = 0;
            // An exception during any conversion ends the loop; items converted before it keep
            // their new form.
            try
            {
                foreach (var itemPair in candidates)
                {
                    Entity targetItem = candidates[itemPair.Key];
                    ItemColor itemColor = targetItem.GetComponent<ItemColor>(CId.ItemColor);
                    ColorId cId = ColorId.Color0;
                    // A candidate without an ItemColor gets a random colour from the colour
                    // service instead.
                    if (itemColor != null)
                    {
                        cId = itemColor.id;
                    }
                    else
                    {
                        cId = colors.GetRandColor();
                    }

                    itemFactory.InitCannonGem(targetItem, itemPair.Key, cId, 7);
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
