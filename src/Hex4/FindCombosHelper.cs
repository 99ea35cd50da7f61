using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Finds the combos through the given cells: on each of the three hex axes (north-south,
    /// north-east to south-west, south-east to north-west) the run of equal colours that passes
    /// through the cell, when it is at least the round's comboMinLength long (the settings' value
    /// before InitRound). A run is reported once, however many of its cells are given, with its
    /// cells in order along the axis; runs on different axes that share a cell are separate
    /// combos. A cell takes part when its item has a real colour and nothing in the cell blocks
    /// matching (MatchBlocking).
    /// </summary>
    public class FindCombosHelper : IFindCombosHelper
    {
        private const int DEFAULT_MIN_LENGTH = 3;

        private static readonly int[][] AXES =
        {
            new[] { BoardNeighbors.SOUTH, BoardNeighbors.NORTH },
            new[] { BoardNeighbors.SOUTH_WEST, BoardNeighbors.NORTH_EAST },
            new[] { BoardNeighbors.NORTH_WEST, BoardNeighbors.SOUTH_EAST }
        };

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        public void Execute(IList<Combo> combos, IList<int> indices, bool quitEarly)
        {
            int minLength = GetMinLength();
            // A run is known by its axis and its first cell.
            var found = new HashSet<long>();

            foreach (int index in indices)
            {
                ColorId color = GetMatchColor(index);
                if (color == ColorId.None)
                {
                    continue;
                }
                for (int axis = 0; axis < AXES.Length; axis++)
                {
                    int first = WalkToEnd(index, AXES[axis][0], color);
                    long key = (long)axis * int.MaxValue + first;
                    if (found.Contains(key))
                    {
                        continue;
                    }
                    found.Add(key);

                    List<int> run = CollectRun(first, AXES[axis][1], color);
                    if (run.Count >= minLength && !Contains(combos, run))
                    {
                        combos.Add(new Combo { color = color, items = run });
                        if (quitEarly)
                        {
                            return;
                        }
                    }
                }
            }
        }

        private int GetMinLength()
        {
            if (round != null && round.comboMinLength > 0)
            {
                return round.comboMinLength;
            }
            if (settings != null && settings.comboMinLength > 0)
            {
                return settings.comboMinLength;
            }
            return DEFAULT_MIN_LENGTH;
        }

        private int WalkToEnd(int index, int direction, ColorId color)
        {
            int end = index;
            for (int next = board.GetNeighborIndex(end, direction); next >= 0 && GetMatchColor(next) == color; next = board.GetNeighborIndex(end, direction))
            {
                end = next;
            }
            return end;
        }

        private List<int> CollectRun(int first, int direction, ColorId color)
        {
            var run = new List<int>();
            for (int index = first; index >= 0 && GetMatchColor(index) == color; index = board.GetNeighborIndex(index, direction))
            {
                run.Add(index);
            }
            return run;
        }

        /// <summary>The colour the cell matches with, or None.</summary>
        private ColorId GetMatchColor(int index)
        {
            Entity item = board.GetItemAt(LayerId.Items, index);
            if (item == null || !item.HasComponent(CId.ItemColor))
            {
                return ColorId.None;
            }
            ColorId color = item.GetComponent<ItemColor>(CId.ItemColor).id;
            if (color < ColorId.Color0 || color >= ColorId.None)
            {
                return ColorId.None;
            }
            foreach (Entity stacked in board.GetItemsAt(index))
            {
                if (stacked.HasComponent(CId.MatchBlocking))
                {
                    return ColorId.None;
                }
            }
            return color;
        }

        private static bool Contains(IList<Combo> combos, List<int> run)
        {
            foreach (Combo combo in combos)
            {
                if (combo.items.Count == run.Count && new HashSet<int>(combo.items).SetEquals(run))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
