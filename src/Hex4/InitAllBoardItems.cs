using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Gives every cell of the board its stack of entities (AddNewItemStack makes one per layer
    /// and InitBoardItemStack sets them up from the level's layers), then finds the boss that the
    /// level placed.
    /// </summary>
    public class InitAllBoardItems : Command
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IBoss boss { get; set; }

        [Inject]
        public AddNewItemStackSignal addNewItemStack { get; set; }

        public override void Execute()
        {
            foreach (int index in board.allIndices)
            {
                addNewItemStack.Dispatch(index);
            }

            // The pivot is the boss part that carries the hitpoint events and moves the rest.
            if (boss.currentBossData != null)
            {
                boss.currentBoss = board.FindFirstItemWithComponent(LayerId.Items, CId.BossPivot);
                if (boss.currentBoss == null)
                {
                    Log.Warning("The level names the boss " + boss.currentBossData.name + " but places none ($ in the items layer).");
                }
            }
        }
    }
}
