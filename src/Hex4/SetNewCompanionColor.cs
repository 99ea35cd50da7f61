/*
 * Picks the companion's next color. Levels with color winning conditions draw from the goal
 * colors. Otherwise the pick is among the distinct colors currently on the Items layer, and the
 * round's random color is kept when no colored item exists.
 */
using Entitas;
using strange.extensions.command.impl;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class SetNewCompanionColor : Command
    {
        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IColors colors { get; set; }

        [Inject]
        public IRound round { get; set; }

        public override void Execute()
        {
            // Default pick, kept only when the level has no color conditions and the board has no
            // colored item.
            ColorId newColor = round.GetRandomColor(false);
            if (level.colorWinningConditions.Count > 0)
            {
                IList<ColorId> goalColors = new List<ColorId>();
                for (int i = 0; i < level.colorWinningConditions.Count; i++)
                {
                    // This local colors hides the injected colors property inside the loop.
                    IList<ColorId> colors = level.colorWinningConditions[i].colors;
                    for (int j = 0; j < colors.Count; j++)
                    {
                        goalColors.Add(colors[j]);
                    }
                }
                // Goal colors are not deduplicated, so a color named by several conditions appears
                // several times in the list.
                newColor = goalColors.Random();
            }
            else
            {
                IList<ColorId> existingColors = new List<ColorId>();
                foreach (Entity entity in board.FindItemsWithComponent(LayerId.Items, CId.ItemColor))
                {
                    ColorId color = entity.GetComponent<ItemColor>(CId.ItemColor).id;
                    if (!existingColors.Contains(color))
                    {
                        existingColors.Add(color);
                    }
                }

                // existingColors holds each color once, so every color present on the board is
                // equally represented whatever its item count.
                if (existingColors.Count > 0)
                {
                    newColor = existingColors.Random();
                }
            }
            companion.currentColor = newColor;
        }
    }
}
