using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    /// <summary>
    /// The hex board: width columns of height cells, cell index = y * width + x with row 0 at the
    /// top. Odd columns sit half a cell higher than even ones, so the neighbours of (x, y) are
    /// N (x, y-1) and S (x, y+1) in every column; NE/SE are (x+1, y-1)/(x+1, y) from an odd
    /// column and (x+1, y)/(x+1, y+1) from an even one, and the same to the west. InitNeighborMap
    /// fills the neighbour maps from that rule. Each cell holds at most one entity per LayerId.
    /// Screen positions have the board centre at 0,0, y up, one cell height between rows.
    /// </summary>
    public class Board : IBoard
    {
        /// <summary>Horizontal distance of two columns, in cell heights (flat-topped hexes).</summary>
        public const float COLUMN_SPACING = 0.866f;
        public const float ROW_SPACING = 1f;

        private static readonly LayerId[] LAYER_ORDER = (LayerId[])Enum.GetValues(typeof(LayerId));

        [Inject]
        public ILevel level { get; set; }

        private readonly List<Dictionary<LayerId, Entity>> _cells = new List<Dictionary<LayerId, Entity>>();
        private IList<int> _allIndices = new List<int>();
        private IList<int> _bottomRightToTop = new List<int>();
        private IList<int> _bottomLeftToTop = new List<int>();

        public int width { get; private set; }

        public int height { get; private set; }

        public int count { get; private set; }

        /// <summary>Rows of the level above the board's first row (ItemFactory reads the level at y + scrollOffset).</summary>
        public int scrollOffset { get; set; }

        public IList<int> allIndices
        {
            get { return _allIndices; }
        }

        /// <summary>The cells whose item is a normal gem, in index order.</summary>
        public IList<int> allNormalGemIndices
        {
            get
            {
                var indices = new List<int>();
                for (int i = 0; i < count; i++)
                {
                    Entity item = GetItemAt(LayerId.Items, i);
                    if (item != null && item.HasComponent(CId.ItemType)
                        && item.GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Normal)
                    {
                        indices.Add(i);
                    }
                }
                return indices;
            }
        }

        public IList<int> allIndicesByScreenPositionBottomRightToTop
        {
            get { return _bottomRightToTop; }
        }

        public IList<int> allIndicesByScreenPositionBottomLeftToTop
        {
            get { return _bottomLeftToTop; }
        }

        /// <summary>Per cell: neighbour index to direction.</summary>
        public IList<IDictionary<int, int>> neighborDirectionMap { get; set; }

        /// <summary>Per cell: direction to neighbour index (only directions that stay on the board).</summary>
        public IList<IDictionary<int, int>> directionNeighborMap { get; set; }

        /// <summary>Per cell: the neighbour indices in direction order.</summary>
        public IList<IList<int>> neighborsIndices { get; set; }

        /// <summary>
        /// Sizes the board and empties every cell. The neighbour maps are left to InitNeighborMap.
        /// </summary>
        public void Init(int w, int h)
        {
            width = Math.Max(0, w);
            height = Math.Max(0, h);
            count = width * height;

            _cells.Clear();
            var indices = new List<int>(count);
            for (int i = 0; i < count; i++)
            {
                _cells.Add(new Dictionary<LayerId, Entity>());
                indices.Add(i);
            }
            _allIndices = indices.AsReadOnly();

            var rightToLeft = new List<int>(indices);
            rightToLeft.Sort((a, b) => CompareBottomUp(a, b, false));
            _bottomRightToTop = rightToLeft.AsReadOnly();

            var leftToRight = new List<int>(indices);
            leftToRight.Sort((a, b) => CompareBottomUp(a, b, true));
            _bottomLeftToTop = leftToRight.AsReadOnly();

            neighborDirectionMap = null;
            directionNeighborMap = null;
            neighborsIndices = null;
        }

        /// <summary>
        /// A cell is invisible when the level's fields layer leaves it empty ("-"): it is no part
        /// of the playing area.
        /// </summary>
        public bool IsInvisible(int index)
        {
            if (!IsInGrid(index))
            {
                return true;
            }
            if (level == null)
            {
                return false;
            }
            string fieldType = level.GetFromLayer(ConfigLayerId.FIELDS, ConfigLayerId.TYPES, GetGridX(index), GetGridY(index) + scrollOffset);
            return fieldType == ConfigFieldType.EMPTY;
        }

        public bool IsOnBoard(int index)
        {
            return IsInGrid(index) && !IsInvisible(index);
        }

        /// <summary>-1 for a position outside the board.</summary>
        public int GetIndex(int x, int y)
        {
            if (x < 0 || x >= width || y < 0 || y >= height)
            {
                return -1;
            }
            return y * width + x;
        }

        /// <summary>
        /// Also moves the entity's BoardPosition to the index. A null item empties the slot.
        /// </summary>
        public void SetItemAt(LayerId layerId, Entity item, int index)
        {
            if (!IsInGrid(index))
            {
                return;
            }
            if (item == null)
            {
                _cells[index].Remove(layerId);
                return;
            }
            _cells[index][layerId] = item;
            BoardPosition position = item.HasComponent(CId.BoardPosition) ? item.GetComponent<BoardPosition>(CId.BoardPosition) : null;
            if (position != null)
            {
                position.index = index;
            }
        }

        public Entity GetItemAt(LayerId layerId, int index)
        {
            if (!IsInGrid(index))
            {
                return null;
            }
            Entity item;
            return _cells[index].TryGetValue(layerId, out item) ? item : null;
        }

        /// <summary>The cell's entities in LayerId order (fields, items, covers, tutorial, ...).</summary>
        public IList<Entity> GetItemsAt(int index)
        {
            var items = new List<Entity>();
            if (!IsInGrid(index))
            {
                return items;
            }
            Dictionary<LayerId, Entity> cell = _cells[index];
            foreach (LayerId layerId in LAYER_ORDER)
            {
                Entity item;
                if (cell.TryGetValue(layerId, out item) && item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>A copy of the cell's layer map.</summary>
        public IDictionary<LayerId, Entity> GetItemLayerMap(int index)
        {
            return IsInGrid(index) ? new Dictionary<LayerId, Entity>(_cells[index]) : new Dictionary<LayerId, Entity>();
        }

        public Entity RemoveItem(LayerId layerId, int index)
        {
            Entity item = GetItemAt(layerId, index);
            if (item != null)
            {
                _cells[index].Remove(layerId);
            }
            return item;
        }

        public Entity GetNeighbor(LayerId layerId, int index, int dir)
        {
            int neighborIndex = GetNeighborIndex(index, dir);
            return neighborIndex >= 0 ? GetItemAt(layerId, neighborIndex) : null;
        }

        /// <summary>-1 when the direction leads off the board (or the index or direction is no valid one).</summary>
        public int GetNeighborIndex(int index, int dir)
        {
            if (!IsInGrid(index) || directionNeighborMap == null)
            {
                return -1;
            }
            int neighbor;
            return directionNeighborMap[index].TryGetValue(dir, out neighbor) ? neighbor : -1;
        }

        public IList<int> GetNeighborIndices(int index)
        {
            if (!IsInGrid(index) || neighborsIndices == null)
            {
                return new List<int>();
            }
            return new List<int>(neighborsIndices[index]);
        }

        public IList<IList<int>> GetNeighborIndicesInRadius(int startIndex, int radius)
        {
            return GetNeighborIndicesInRadius(new List<int> { startIndex }, radius);
        }

        /// <summary>
        /// Rings around the start cells: ring 0 holds the cells one step away, ring k the cells k+1
        /// steps away, up to radius rings (fewer when the board ends first). The start cells are in
        /// no ring.
        /// </summary>
        public IList<IList<int>> GetNeighborIndicesInRadius(IList<int> startIndices, int radius)
        {
            var rings = new List<IList<int>>();
            var visited = new HashSet<int>();
            var current = new List<int>();
            foreach (int start in startIndices)
            {
                if (IsInGrid(start) && visited.Add(start))
                {
                    current.Add(start);
                }
            }
            for (int ring = 0; ring < radius && current.Count > 0; ring++)
            {
                var next = new List<int>();
                foreach (int index in current)
                {
                    foreach (int neighbor in GetNeighborIndices(index))
                    {
                        if (visited.Add(neighbor))
                        {
                            next.Add(neighbor);
                        }
                    }
                }
                if (next.Count == 0)
                {
                    break;
                }
                rings.Add(next);
                current = next;
            }
            return rings;
        }

        /// <summary>Swaps the two slots of the layer and updates the entities' BoardPosition.</summary>
        public void SwapItems(LayerId layerId, int indexA, int indexB)
        {
            if (!IsInGrid(indexA) || !IsInGrid(indexB))
            {
                return;
            }
            Entity a = GetItemAt(layerId, indexA);
            Entity b = GetItemAt(layerId, indexB);
            _cells[indexA].Remove(layerId);
            _cells[indexB].Remove(layerId);
            SetItemAt(layerId, b, indexA);
            SetItemAt(layerId, a, indexB);
        }

        public bool AreNeighbors(int originIndex, int targetIndex)
        {
            return IsInGrid(originIndex) && neighborDirectionMap != null && neighborDirectionMap[originIndex].ContainsKey(targetIndex);
        }

        public int GetGridX(int index)
        {
            return width > 0 ? index % width : 0;
        }

        public int GetGridY(int index)
        {
            return width > 0 ? index / width : 0;
        }

        /// <summary>x is a (possibly fractional) column.</summary>
        public float GetScreenX(float x)
        {
            return (x - (width - 1) / 2f) * COLUMN_SPACING;
        }

        /// <summary>y is a row, x the column (odd columns are half a row higher).</summary>
        public float GetScreenY(float y, float x)
        {
            float offset = (int)Math.Round(x) % 2 != 0 ? 0.5f : 0f;
            return ((height - 1) / 2f - y + offset) * ROW_SPACING;
        }

        /// <summary>Distance of the two cells on screen, one for any two neighbours.</summary>
        public float GetDistance(int indexFrom, int indexTo)
        {
            Vector2 from = GetScreenPos(indexFrom);
            Vector2 to = GetScreenPos(indexTo);
            float dx = to.x - from.x;
            float dy = to.y - from.y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// The direction from origin to target: the neighbour direction for neighbours, else the
        /// direction closest to the line between them on screen. NORTH when either index is no
        /// cell or both are the same.
        /// </summary>
        public int GetDirection(int origin, int target)
        {
            if (!IsInGrid(origin) || !IsInGrid(target) || origin == target)
            {
                return BoardNeighbors.NORTH;
            }
            int direction;
            if (neighborDirectionMap != null && neighborDirectionMap[origin].TryGetValue(target, out direction))
            {
                return direction;
            }
            Vector2 from = GetScreenPos(origin);
            Vector2 to = GetScreenPos(target);
            double angle = Math.Atan2(to.y - from.y, to.x - from.x) * 180.0 / Math.PI;
            // Directions run clockwise from north in steps of 60 degrees.
            double clockwiseFromNorth = (90.0 - angle + 360.0) % 360.0;
            return (int)Math.Round(clockwiseFromNorth / 60.0) % AppConstants.FIELD_SIDES;
        }

        public Vector2 GetScreenPos(int index)
        {
            int x = GetGridX(index);
            int y = GetGridY(index);
            return new Vector2(GetScreenX(x), GetScreenY(y, x));
        }

        public List<int> FindItemIndicesWithComponent(LayerId layerId, int cid)
        {
            var indices = new List<int>();
            for (int i = 0; i < count; i++)
            {
                Entity item = GetItemAt(layerId, i);
                if (item != null && item.HasComponent(cid))
                {
                    indices.Add(i);
                }
            }
            return indices;
        }

        /// <summary>-1 when no cell has it.</summary>
        public int FindFirstItemIndexWithComponent(LayerId layerId, int cid)
        {
            for (int i = 0; i < count; i++)
            {
                Entity item = GetItemAt(layerId, i);
                if (item != null && item.HasComponent(cid))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>A list made at the call, so the caller may change the entities while iterating.</summary>
        public IEnumerable<Entity> FindItemsWithComponent(LayerId layerId, int cid)
        {
            var items = new List<Entity>();
            for (int i = 0; i < count; i++)
            {
                Entity item = GetItemAt(layerId, i);
                if (item != null && item.HasComponent(cid))
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>null when no cell has it.</summary>
        public Entity FindFirstItemWithComponent(LayerId layerId, int cid)
        {
            int index = FindFirstItemIndexWithComponent(layerId, cid);
            return index >= 0 ? GetItemAt(layerId, index) : null;
        }

        /// <summary>
        /// Up to num different normal gems of the layer picked at random (coloured, swappable, not
        /// climbing, in a cell that nothing blocks), by board index.
        /// </summary>
        public Dictionary<int, Entity> FindRandomItemWithComponent(LayerId layerId, int num)
        {
            var candidates = new List<int>();
            for (int i = 0; i < count; i++)
            {
                if (IsPlainGem(layerId, i))
                {
                    candidates.Add(i);
                }
            }
            var result = new Dictionary<int, Entity>();
            while (result.Count < num && candidates.Count > 0)
            {
                int pick = SeededRandom.NextInt(candidates.Count);
                int index = candidates[pick];
                candidates.RemoveAt(pick);
                result[index] = GetItemAt(layerId, index);
            }
            return result;
        }

        /// <summary>The entities of the layer that have every one of the components.</summary>
        public List<Entity> FindItemListWithComponent(LayerId layerId, List<int> cids)
        {
            var items = new List<Entity>();
            for (int i = 0; i < count; i++)
            {
                Entity item = GetItemAt(layerId, i);
                if (item != null && item.HasComponents(cids.ToArray()))
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>The coloured items of the index's grid row, left to right.</summary>
        public List<Entity> FindItemsAtSameRow(int index)
        {
            var items = new List<Entity>();
            if (!IsInGrid(index))
            {
                return items;
            }
            int y = GetGridY(index);
            for (int x = 0; x < width; x++)
            {
                Entity item = GetItemAt(LayerId.Items, GetIndex(x, y));
                if (item != null && item.HasComponent(CId.ItemColor))
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>The coloured items of the index's column, top to bottom.</summary>
        public List<Entity> FindItemsAtSameColumn(int index)
        {
            var items = new List<Entity>();
            if (!IsInGrid(index))
            {
                return items;
            }
            int x = GetGridX(index);
            for (int y = 0; y < height; y++)
            {
                Entity item = GetItemAt(LayerId.Items, GetIndex(x, y));
                if (item != null && item.HasComponent(CId.ItemColor))
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>The first cell (in index order) with a normal gem a special can replace, or -1.</summary>
        public int FindFirstCanPlaceSpecial()
        {
            for (int i = 0; i < count; i++)
            {
                if (IsPlainGem(LayerId.Items, i))
                {
                    return i;
                }
            }
            return -1;
        }

        private bool IsInGrid(int index)
        {
            return index >= 0 && index < count;
        }

        private bool IsPlainGem(LayerId layerId, int index)
        {
            Entity item = GetItemAt(layerId, index);
            if (item == null || !item.HasComponents(CId.ItemColor, CId.Swappable) || item.HasComponent(CId.Climbing))
            {
                return false;
            }
            ItemType type = item.GetComponent<ItemType>(CId.ItemType);
            if (type != null && type.id != ItemTypeId.Normal)
            {
                return false;
            }
            foreach (Entity stacked in GetItemsAt(index))
            {
                if (stacked.HasComponent(CId.SwapBlocking))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Lower on screen first; on one height, right to left or left to right.</summary>
        private int CompareBottomUp(int a, int b, bool leftToRight)
        {
            Vector2 pa = GetScreenPos(a);
            Vector2 pb = GetScreenPos(b);
            int byHeight = pa.y.CompareTo(pb.y);
            if (byHeight != 0)
            {
                return byHeight;
            }
            return leftToRight ? pa.x.CompareTo(pb.x) : pb.x.CompareTo(pa.x);
        }
    }
}
