/*
 * Moves climbing items up one step per run by swapping each with a climbable item above it, and
 * reports through didClimb whether anything moved. Execute runs only while climber.shouldClimb is
 * set, clears it and scans all indices. For each unmoved Climbing item, GetNeighbors lists north
 * and then both upper diagonals in shuffled order. HandleClimbUp swaps the item with the first
 * free climbable candidate or, if that candidate is blocked, destroys its stack. A climber whose
 * every candidate has ClimberLoseCondition has reached the top.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.Hex4;
using Alsanor.Utils;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class HandleClimbing : Command
    {
        /// <summary>
        /// Output flag. It is reset to false on every run, even when climbing is off, and then ORed
        /// with each climber's result.
        /// </summary>
        [Inject]
        public ReturnValue<bool> didClimb { get; set; }

        [Inject]
        public IClimber climber { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IEntityCache itemCache { get; set; }

        [Inject]
        public ScoreItemHitsSignal scoreItemHits { get; set; }

        [Inject]
        public RemoveAndScoreItemSignal removeAndScore { get; set; }

        [Inject]
        public DissolveItemSignal dissolveItem { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        [Inject]
        public IConnections connections { get; set; }
        
        [Inject]
        public HitAllLayersSignal hitAlllayers { get; set; }

        /// <summary>
        /// This list is shuffled in place on every GetNeighbors call, so the order of the two
        /// diagonals varies from climber to climber.
        /// </summary>
        private IList<int> _upperDiagonals = new List<int>() { BoardNeighbors.NORTH_EAST, BoardNeighbors.NORTH_WEST};

        public override void Execute()
        {
            didClimb.value = false;
            if (!climber.shouldClimb) return;
            climber.shouldClimb = false;

            // A copy of allIndices is iterated while items are moved on the board.
            var indices = new List<int>(board.allIndices);
            var itemsMoved = new List<Entitas.Entity>();

            for (int i = 0, n = indices.Count; i < n; i++)
            {
                var index = indices[i];
                var item = board.GetItemAt(LayerId.Items, index);

                // Skips entities already moved in this pass, including climbables swapped
                // downward. A climber that lands on a later index is therefore not moved twice.
                if (itemsMoved.Contains(item) || !item.HasComponent(CId.Climbing))
                    continue;

                var neighbors = GetNeighbors(index);

                HandleClimpUpResult res = HandleClimbUp(neighbors, itemsMoved, index, item, true);
                var didReachTheTop = res.didReachTheTop;
                // A climber that reaches the top without HelpClimber is collected in
                // climbersReachedTop. One with HelpClimber instead has its tile hit on all layers
                // with boost.
                if (didReachTheTop && !item.HasComponent(CId.HelpClimber))
                {
                    climber.climbersReachedTop.Add(item);
                }
                else
                {
                    if (didReachTheTop && item.HasComponent(CId.HelpClimber))
                    {
                        hitAlllayers.Dispatch(index, true);
                    }
                }
                didClimb.value |= res.didClimb;
            }
        }

        /// <summary>
        /// Builds the climb candidates: NORTH first, then NORTH_EAST and NORTH_WEST in shuffled
        /// order. Neighbours off the board (-1) are dropped.
        /// </summary>
        private IList<Neighbor> GetNeighbors(int index)
        {
            var neighbors = new List<Neighbor>();

            // checks vertical first, then diagonals, shuffling the order of diagonals.
            var directions = new List<int>() { BoardNeighbors.NORTH };
            _upperDiagonals.Shuffle();
            directions.AddRange(_upperDiagonals);

            for (int i = 0, n = directions.Count; i < n; i++)
            {
                var direction = directions[i];

                var ni = board.GetNeighborIndex(index, direction);
                if (ni == -1)
                    continue;

                var coverAbove = board.GetItemAt(LayerId.Covers, ni);
                var itemAbove = board.GetItemAt(LayerId.Items, ni);

                var isPortal = false;

                // Only the straight-up direction passes through portals. The target becomes the
                // tile above the connected cover, and isPortal makes HandleClimbUp animate through
                // the portal.
                if (direction == BoardNeighbors.NORTH && coverAbove.HasComponent(CId.PortalExit))
                {
                    ni = connections.GetConnection(LayerId.Covers, ni);
                    ni = board.GetNeighborIndex(ni, BoardNeighbors.NORTH);
                    isPortal = true;
                }
                else if (direction == BoardNeighbors.NORTH && itemAbove.HasComponent(CId.Window))
                {
                    var walkIndex = ni;
                    while (itemAbove.HasComponent(CId.Window) && walkIndex > 0)
                    {
                        ni = walkIndex;
                        walkIndex = board.GetNeighborIndex(ni, direction);
                        if (walkIndex > 0) itemAbove = board.GetItemAt(LayerId.Items, ni);
                    }
                }

                // A portal redirect can end off the board at -1, and such candidates are not
                // added.
                if (ni > -1)
                    neighbors.Add(new Neighbor() {index = ni, isPortal = isPortal, direction = direction });
            }

            return neighbors;
        }

        /// <summary>
        /// Tries the candidates in order and acts on the first climbable one. If it is free, the
        /// climbable moves down into index. If it is blocked and forceClimb is set, its stack is
        /// destroyed instead. The climber then moves to that tile, gets a Climb event, and the loop
        /// breaks.
        /// </summary>
        private HandleClimpUpResult HandleClimbUp(IList<Neighbor> neighbors, List<Entitas.Entity> itemsMoved, int index, Entitas.Entity item, bool forceClimb)
        {
            var didClimb = false;
            // Counts candidates whose item or field has ClimberLoseCondition. didReachTheTop is
            // true only when every candidate does, for example 3 of 3. A climb always leaves it
            // false, because the break skips counting the current and later candidates. With no
            // candidates, 0 equals 0 and it reads as true.
            var climbableMissing = 0;

            foreach (var neighbor in neighbors)
            {
                var neighborIndex = neighbor.index;
                var neighborItem = board.GetItemAt(LayerId.Items, neighborIndex);
                
                if (neighborItem.HasComponent(CId.Climbable))
                {
                    if (!itemHelper.IsBlocked(neighborIndex))
                    {
                        // Through a portal the climbable is moved with direction -1, so its path
                        // offsets run downward.
                        if (neighbor.isPortal)
                            MoveThroughPortal(neighborItem, neighborIndex, index, -1);
                        else
                            MoveItemTo(neighborItem, index, settings.climberMoveAnimationDuration);
                        didClimb = true;
                    }
                    else if (forceClimb)
                    {
                        DestroyItemStack(index, item, neighborIndex);
                        didClimb = true;
                    }

                    if (didClimb)
                    {
                        if (neighbor.isPortal)
                            MoveThroughPortal(item, index, neighborIndex, 1);
                        else
                            MoveItemTo(item, neighborIndex, settings.climberMoveAnimationDuration);

                        AddClimbItemEvent(item, neighbor.direction);
                        // Both swapped entities are recorded so the outer loop skips them for the
                        // rest of this pass.
                        itemsMoved.Add(item);
                        itemsMoved.Add(neighborItem);
                        break;
                    }
                }

                var neighborField = board.GetItemAt(LayerId.Fields, neighborIndex);

                if (neighborItem.HasComponent(CId.ClimberLoseCondition) || neighborField.HasComponent(CId.ClimberLoseCondition))
                {
                    ++climbableMissing;
                }
            }

            var didReachTheTop = climbableMissing == neighbors.Count;

            return new HandleClimpUpResult() {didClimb = didClimb, didReachTheTop = didReachTheTop };
        }

        /// <summary>
        /// Builds a four-step MovePath. The shift in y is one unit by direction (1 up, -1 down).
        /// The first two moves take half the climber duration each and the last takes the full
        /// duration. The board position changes immediately, but only for targets within 0 to
        /// board.count - 1.
        /// </summary>
        void MoveThroughPortal(Entitas.Entity item, int startIndex, int targetIndex, int direction)
        {
            // 1st step:  fixed position if item is over the cover.
            // 2nd step: go up/down 1 tile
            // 3rd Step: same column in target
            // 4th: Do effective position move
            // 5th: BoardPosition
            MovePath movePath = item.EnsureComponent<MovePath>(CId.MovePath);
            Vector2 sourceScreenPos = board.GetScreenPos(startIndex);
            Vector2 targetScreenPos = board.GetScreenPos(targetIndex);
            movePath.AddStep(sourceScreenPos, 0f, BoardNeighbors.NONE, false);
            movePath.AddStep(sourceScreenPos + new Vector2(0, direction), settings.climberMoveAnimationDuration/2, BoardNeighbors.NORTH, false);
            movePath.AddStep(targetScreenPos - new Vector2(0, direction), settings.climberMoveAnimationDuration/2, BoardNeighbors.NONE, false);
            movePath.AddStep(targetScreenPos, settings.climberMoveAnimationDuration, BoardNeighbors.NORTH, false);
            BoardPosition position = item.GetComponent<BoardPosition>(CId.BoardPosition);
            item.EnsureComponent<ScreenPosition>(CId.ScreenPosition);
            item.EnsureComponent(CId.UpdateScreenPosition);
            if (targetIndex >= 0 && targetIndex < board.count)
            {
                position.index = targetIndex;
                board.SetItemAt(position.layerId, item, targetIndex);
            }
        }

        /// <summary>
        /// Removes every Hitpoints item at neighborIndex. Each one registers its remaining
        /// hitpoints toward objectives, gets a destroying Damage, is scored, removed without its
        /// view or a spawn, dissolved, and given a HitpointsChanged event down to 0. An empty item
        /// then fills index, the climber's old tile, because the climber moves into neighborIndex.
        /// </summary>
        void DestroyItemStack(int index, Entitas.Entity item, int neighborIndex)
        {
            var neighborItems = board.GetItemsAt(neighborIndex);

            for (int i = 0, n = neighborItems.Count; i < n; ++i)
            {
                var neighborItem = neighborItems[i];
                if (neighborItem.HasComponent(CId.Hitpoints))
                {
                    // For example, an item with 2 hitpoints left registers 2 toward objectives.
                    var hitpoints = neighborItem.GetComponent<Hitpoints>(CId.Hitpoints).amount;
                    neighborItem.EnsureComponent<RegisterObjective>(CId.RegisterObjective).amount = hitpoints;
                    neighborItem.EnsureComponent<Damage>(CId.Damage).destroy = true;
                    scoreItemHits.Dispatch(neighborItem);
                    removeAndScore.Dispatch(neighborItem, new RemoveAndScoreItem.Options() { removeView = false, spawnItem = false });
                    dissolveItem.Dispatch(neighborItem);

                    AddRemoveHitpointsItemEvent(item, neighborItem, hitpoints);
                }
            }

            var emptyItem = itemCache.CreateEntity();
            itemFactory.InitEmptyItem(emptyItem, index, LayerId.Items);

            board.SetItemAt(LayerId.Items, emptyItem, index);
        }

        /// <summary>
        /// The event takes its base delay from the climber (item), not from stackItem.
        /// </summary>
        static void AddRemoveHitpointsItemEvent(Entitas.Entity item, Entitas.Entity stackItem, int hitpointsStart)
        {
            var itemEvents = stackItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var eventDefinition = new ItemEvents.Event
            { 
                id = ItemEventId.HitpointsChanged,
                options = {
                    { "hitpointsStart", hitpointsStart },
                    { "hitpoints", 0 }
                }
            };
            eventDefinition.AddBaseDelay(item);
            itemEvents.events.Add(eventDefinition);
        }

        void AddClimbItemEvent(Entitas.Entity item, int direction)
        {
            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            itemEvents.events.Add(new ItemEvents.Event
            {
                id = ItemEventId.Climb,
                options = {
                    { "direction", direction }
                }
            });
        }

        /// <summary>
        /// An existing Moving component is reused: only its target changes, and its start and
        /// duration stay. Otherwise a new one starts from the item's current grid cell. The board
        /// slot is rewritten only for in-range targets.
        /// </summary>
        void MoveItemTo(Entitas.Entity item, int targetIndex, float duration)
        {
            BoardPosition position = item.GetComponent<BoardPosition>(CId.BoardPosition);
            Moving moving;

            if (item.HasComponent(CId.Moving))
            {
                moving = item.GetComponent<Moving>(CId.Moving);
            }
            else
            {
                moving = item.AddComponent<Moving>(CId.Moving);
                moving.startX = board.GetGridX(position.index);
                moving.startY = board.GetGridY(position.index);
                moving.duration = duration;
            }

            moving.targetIndex = targetIndex;

            item.EnsureComponent<ScreenPosition>(CId.ScreenPosition);

            item.EnsureComponent(CId.UpdateScreenPosition);

            if (targetIndex >= 0 && targetIndex < board.count)
            {
                position.index = targetIndex;
                board.SetItemAt(position.layerId, item, targetIndex);
            }
        }

        struct HandleClimpUpResult
        {
            public bool didClimb;
            public bool didReachTheTop;
        }

        /// <summary>
        /// isPortal selects MoveThroughPortal over MoveItemTo, and direction is passed into the
        /// Climb event.
        /// </summary>
        struct Neighbor
        {
            public int index;
            public bool isPortal;
            public int direction;
        }
    }
}
