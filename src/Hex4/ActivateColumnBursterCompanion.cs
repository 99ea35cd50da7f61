/*
 * Clears three whole columns centred on the chosen tile and plays a burster effect in each.
 * Execute first checks CanPutBurster. DissolveRow then handles columns gridX - 1, gridX and gridX
 * + 1: it hits every cell collaterally, spawns an effect entity and collects the hit indices.
 * Those indices drive a delayed animation and a boss hit, and then the companion is marked used
 * and item handling starts.
 */
using Entitas;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    public class ActivateColumnBursterCompanion : ActivateCompanion
    {
        [Inject]
        public HitCollateralSignal hitCollateral { get; set; }

        [Inject]
        public IAnimationHelper animationHelper { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IItemFactory itemFactor { get; set; }

        [Inject]
        public IEntityCache repo { get; set; }

        [Inject]
        public HitBossSignal hitBoss { get; set; }

        public override void Execute()
        {
            if (CanPutBurster(activatedIndex))
            {
                skillType = CompanionTypeId.ColumnBurster;
                var gridX = board.GetGridX(activatedIndex);
                var gridY = board.GetGridY(activatedIndex);
                var affectedIndices = new List<int>();

                // Columns beyond the board edge are skipped inside DissolveRow, so at the left or
                // right border only two columns are cleared.
                DissolveRow(gridX, gridY, affectedIndices);
                DissolveRow(gridX - 1, gridY, affectedIndices);
                DissolveRow(gridX + 1, gridY, affectedIndices);

                animationHelper.AddDelayedAnimation(activatedIndex, affectedIndices, settings.bulletAnimationDelay, 0);

                // The count passed is the number of affected cells. On a board 9 cells high with
                // all three columns present, that is 27.
                hitBoss.Dispatch(affectedIndices, affectedIndices.Count, true);
                ActivatedCompanion();
                EnterHandleItemsPhase();
            }
        }

        /// <summary>
        /// Despite its name, this walks a column. It hits every cell in column x from y = 0 to
        /// board.height - 1. It then creates an effect entity at (x, y) with an Activated event
        /// aimed NORTH that terminates after running.
        /// </summary>
        private void DissolveRow(int x, int y, List<int> affectedIndices)
        {
            // An out-of-range column returns before anything is added, so affectedIndices holds
            // only board indices.
            if (x < 0 || x >= board.width)
            {
                return;
            }

            for (var i = 0; i < board.height; i++)
            {
                var index = board.GetIndex(x, i);
                affectedIndices.Add(index);
                hitCollateral.Dispatch(index, false);
            }

            var turretIndex = board.GetIndex(x, y);
            var turret = repo.CreateEntity();
            itemFactor.InitColumnBursterEffect(turret, turretIndex);

            var direction = BoardNeighbors.NORTH;

            var itemEvents = turret.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var eventDefinition = new ItemEvents.Event();
            eventDefinition.id = ItemEventId.Activated;
            eventDefinition.options["directions"] = new int[] { direction };
            eventDefinition.options["terminateAfterRunning"] = true;
            eventDefinition.delay = 0;
            itemEvents.events.Add(eventDefinition);
        }

        /// <summary>
        /// Returns true only when some item on the tile has ItemColor without Climbing and no item
        /// has SwapBlocking. An empty stack gives false.
        /// </summary>
        private bool CanPutBurster(int index)
        {
            var items = board.GetItemsAt(index);
            var keepOpen = false;
            var canPut = false;

            foreach (var item in items)
            {
                keepOpen |= item.HasComponent(CId.SwapBlocking);
                canPut |= item.HasComponent(CId.ItemColor) && !item.HasComponent(CId.Climbing);
            }

            return keepOpen ? false : canPut;
        }
    }
}
