/*
 * Recolours every board item that has the clicked item's colour to the companion's current colour,
 * then finishes using the companion. Execute does nothing unless the clicked Items-layer entity
 * has an ItemColor that differs from companion.currentColor. Each recoloured item is flagged
 * UpdateViewColor, and AddScoreSkillAdd tags the scoring items on its tile. It then dispatches
 * setNewCompanionColor, runs the shared ActivatedCompanion bookkeeping and enters the
 * item-handling phase.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
    public class ActivateColorChangerCompanion : ActivateCompanion
    {
        [Inject]
        public IColors colors { get; set; }

        [Inject]
        public SetNewCompanionColorSignal setNewCompanionColor { get; set; }

        public override void Execute()
        {
            skillType = CompanionTypeId.ColorChanger;
            var clickedItem = board.GetItemAt(LayerId.Items, activatedIndex);
            if (clickedItem != null && clickedItem.HasComponent(CId.ItemColor))
            {
                var itemColor = clickedItem.GetComponent<ItemColor>(CId.ItemColor);
                // The old colour is copied into a local before the loop, because the loop also
                // rewrites the clicked item's own ItemColor and later comparisons must still use
                // the old value.
                var colorToReplace = itemColor.id;
                if (itemColor.id != companion.currentColor)
                {
                    //找到棋盘上这个颜色的所有棋子，将棋子颜色变色到和companion颜色相同
                    for (var i = 0; i < board.allIndices.Count; ++i)
                    {
                        var item = board.GetItemAt(LayerId.Items, i);
                        // Empty tiles and items without ItemColor yield null here and are skipped.
                        var itemToReplaceColor = item != null ? item.GetComponent<ItemColor>(CId.ItemColor) : null;
                        if (itemToReplaceColor != null && itemToReplaceColor.id == colorToReplace)
                        {
                            itemToReplaceColor.id = companion.currentColor;
                            item.EnsureComponent(CId.UpdateViewColor);
                            AddScoreSkillAdd(item);
                        }
                    }
                    itemColor.id = companion.currentColor;
                    clickedItem.EnsureComponent(CId.UpdateViewColor);
                    AddScoreSkillAdd(clickedItem);
                    setNewCompanionColor.Dispatch();
                    ActivatedCompanion();
                    EnterHandleItemsPhase();
                }
            }
        }
        
        /// <summary>
        /// Adds Companion_Skill_Add to every entity on the target's tile that has LayerScoring or
        /// ScoringValue. If the target has no BoardPosition, nothing is tagged.
        /// </summary>
        private void AddScoreSkillAdd(Entitas.Entity targetItem)
        {
            var pos = targetItem.GetComponent<BoardPosition>(CId.BoardPosition);
            if(pos != null)
            {
                var items = board.GetItemsAt(pos.index) as List<Entity>;
                for(int i = 0;i < items.Count;i++)
                {
                    var item = items[i];
                    if(item.HasComponent(CId.LayerScoring) || item.HasComponent(CId.ScoringValue))
                    {
                            item.EnsureComponent(CId.Companion_Skill_Add);
                    }
                }
            }
        }
    }
}
