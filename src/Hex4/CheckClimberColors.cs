/*
 * Rerolls climber colours so that climbers do not start inside a combo. Each climber's index is
 * checked on its own through findCombosHelper, and while it forms a combo the climber is
 * reinitialised with a random round colour and checked again, at most 20 times. When no indices
 * are injected, every climber found by itemHelper is checked.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Hex4 {
    public class CheckClimberColors : Command {
        public CheckClimberColors() {}

        [Inject]
        public List<int> climberIndices { get; set; }
        [Inject]
        public IItemFactory itemFactory { get; set; }
        [Inject]
        public IItemHelper itemHelper { get; set; }
        [Inject]
        public IRound round { get; set; }
        [Inject]
        public IBoard board { get; set; }
        [Inject]
        public IFindCombosHelper findCombosHelper { get; set; }

        public override void Execute() {
            if (climberIndices == null) {
                climberIndices = itemHelper.GetIndices(ItemTypeId.Climber);
            }
            var combos = new List<Combo>();
            foreach (int index in climberIndices) {
                Entity climber = board.GetItemAt(LayerId.Items, index);

                var indices = new List<int> { index };

                findCombosHelper.Execute(combos, indices, true);

                // The cap bounds the loop on boards where every colour forms a combo; after 20
                // tries the last colour stays even if it still forms one.
                int tries = 20;
                while (tries > 0 && combos.Count > 0) {
                    combos.Clear();
                    ColorId newColor = round.GetRandomColor();
                    itemFactory.InitClimber(climber, index, newColor);

                    findCombosHelper.Execute(combos, indices, true);

                    tries--;
                }
            }
        }
    }
}
