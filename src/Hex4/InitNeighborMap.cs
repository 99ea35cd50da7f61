/*
 * Builds the board's neighbour tables once per board: for every cell index it asks NeighborOf for
 * each of the BoardNeighbors.COUNT directions and keeps only non-negative results. The results go
 * into three lists indexed by cell index (neighbour to direction, direction to neighbour, plain
 * neighbour list), which are handed to the board only after all cells are done. The board's size
 * and its GetGridX, GetGridY and GetIndex must be set before this runs.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Fills the board's neighbour maps for the six hex directions (BoardNeighbors, clockwise from
    /// north). Odd columns sit half a cell higher than even ones, so the east and west neighbours
    /// of an odd column are one row up from those of an even column.
    /// </summary>
    public class InitNeighborMap : Command
    {
        [Inject]
        public IBoard board { get; set; }

        public override void Execute()
        {
            // Each list gets one entry per cell in index order, so entry i always belongs to cell
            // i; the capacity is only a size hint.
            var neighborDirectionMap = new List<IDictionary<int, int>>(board.count);
            var directionNeighborMap = new List<IDictionary<int, int>>(board.count);
            var neighborsIndices = new List<IList<int>>(board.count);

            for (int index = 0; index < board.count; index++)
            {
                var byNeighbor = new Dictionary<int, int>();
                var byDirection = new Dictionary<int, int>();
                var neighbors = new List<int>();

                for (int direction = 0; direction < BoardNeighbors.COUNT; direction++)
                {
                    int neighbor = NeighborOf(index, direction);
                    // A negative index means no neighbour in that direction, so the cell simply
                    // has fewer entries in all three maps.
                    if (neighbor >= 0)
                    {
                        byDirection[direction] = neighbor;
                        byNeighbor[neighbor] = direction;
                        // The plain list keeps neighbours in the order of the direction numbers.
                        neighbors.Add(neighbor);
                    }
                }

                neighborDirectionMap.Add(byNeighbor);
                directionNeighborMap.Add(byDirection);
                neighborsIndices.Add(neighbors);
            }

            // The maps are assigned only after the loop, so the board never holds half-built
            // tables.
            board.neighborDirectionMap = neighborDirectionMap;
            board.directionNeighborMap = directionNeighborMap;
            board.neighborsIndices = neighborsIndices;
        }

        private int NeighborOf(int index, int direction)
        {
            int x = board.GetGridX(index);
            int y = board.GetGridY(index);
            // Example: at x=3, y=2 (odd), north-east is (4,1) and south-east (4,2); at x=2, y=2
            // (even), they are (3,2) and (3,3).
            bool oddColumn = x % 2 != 0;

            if (direction == BoardNeighbors.NORTH)
            {
                return board.GetIndex(x, y - 1);
            }
            if (direction == BoardNeighbors.SOUTH)
            {
                return board.GetIndex(x, y + 1);
            }
            if (direction == BoardNeighbors.NORTH_EAST)
            {
                return board.GetIndex(x + 1, oddColumn ? y - 1 : y);
            }
            if (direction == BoardNeighbors.SOUTH_EAST)
            {
                return board.GetIndex(x + 1, oddColumn ? y : y + 1);
            }
            if (direction == BoardNeighbors.SOUTH_WEST)
            {
                return board.GetIndex(x - 1, oddColumn ? y : y + 1);
            }
            if (direction == BoardNeighbors.NORTH_WEST)
            {
                return board.GetIndex(x - 1, oddColumn ? y - 1 : y);
            }
            // A direction number outside the six known ones gets -1, the same as a missing
            // neighbour.
            return -1;
        }
    }
}
