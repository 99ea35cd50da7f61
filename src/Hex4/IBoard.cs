/*
 * Board contract: a grid of width by height cells, each addressed by one int index and holding at
 * most one Entitas.Entity per LayerId. Members convert between index, grid x and y, and screen
 * positions; find neighbors through settable direction maps; get, set, swap and remove items per
 * layer; and search layers by component id. Init takes the width and height.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4 {
    public interface IBoard {

        int width { get; }

        int height { get; }

        int count { get; }

        /// <summary>
        /// scrollOffset is settable, while width, height and count are read-only.
        /// </summary>
        int scrollOffset { get; set; }

        IList<int> allIndices { get; }

        IList<int> allNormalGemIndices { get; }

        IList<int> allIndicesByScreenPositionBottomRightToTop { get; }

        IList<int> allIndicesByScreenPositionBottomLeftToTop { get; }

        /// <summary>
        /// Both direction maps are a settable list of int-to-int dictionaries, so setting one
        /// replaces the whole list rather than a single entry.
        /// </summary>
        IList<IDictionary<int, int>> neighborDirectionMap { get; set; }

        IList<IDictionary<int, int>> directionNeighborMap { get; set; }

        /// <summary>
        /// neighborsIndices is also replaced as a whole list of index lists when set.
        /// </summary>
        IList<IList<int>> neighborsIndices { get; set; }

        void Init(int w, int h);

        bool IsInvisible(int index);

        bool IsOnBoard(int index);

        int GetIndex(int x, int y);

        /// <summary>
        /// Sets the item for one layer at one index; GetItemAt reads that pair back, and RemoveItem
        /// returns an entity.
        /// </summary>
        void SetItemAt(LayerId layerId, Entitas.Entity item, int index);

        Entitas.Entity GetItemAt(LayerId layerId, int index);

        /// <summary>
        /// GetItemsAt gives the items at an index as a list, while GetItemLayerMap gives them keyed
        /// by LayerId.
        /// </summary>
        IList<Entitas.Entity> GetItemsAt(int index);

        IDictionary<LayerId, Entitas.Entity> GetItemLayerMap(int index);

        Entitas.Entity RemoveItem(LayerId layerId, int index);

        /// <summary>
        /// Entity counterpart of GetNeighborIndex, taking the same index and dir plus a layer.
        /// </summary>
        Entitas.Entity GetNeighbor(LayerId layerId, int index, int dir);

        int GetNeighborIndex(int index, int dir);

        IList<int> GetNeighborIndices(int index);

        /// <summary>
        /// Returns a list of index lists; the overload below starts from several indices instead of
        /// one.
        /// </summary>
        IList<IList<int>> GetNeighborIndicesInRadius(int startIndex, int radius);

        IList<IList<int>> GetNeighborIndicesInRadius(IList<int> startIndices, int radius);

        void SwapItems(LayerId layerId, int indexA, int indexB);

        bool AreNeighbors(int originIndex, int targetIndex);

        int GetGridX(int index);

        int GetGridY(int index);

        /// <summary>
        /// GetScreenX needs only x, but GetScreenY takes both y and x, so a cell's screen y can
        /// depend on its column.
        /// </summary>
        float GetScreenX(float x);

        float GetScreenY(float y, float x);

        float GetDistance(int indexFrom, int indexTo);

        int GetDirection(int origin, int target);

        /// <summary>
        /// Returns a UnityEngine.Vector2 for an index, while GetScreenX and GetScreenY work on
        /// float coordinates.
        /// </summary>
        UnityEngine.Vector2 GetScreenPos(int index);

        /// <summary>
        /// The component searches differ in what they return: all matching indices, the first
        /// index, an enumerable of entities, the first entity, or, for a list of cids, a list of
        /// entities.
        /// </summary>
        List<int> FindItemIndicesWithComponent(LayerId layerId, int cid);

        int FindFirstItemIndexWithComponent(LayerId layerId, int cid);

        IEnumerable<Entitas.Entity> FindItemsWithComponent(LayerId layerId, int cid);

        Entitas.Entity FindFirstItemWithComponent(LayerId layerId, int cid);

        /// <summary>
        /// Takes a count num rather than a component id, and returns entities keyed by int.
        /// </summary>
        Dictionary<int, Entitas.Entity> FindRandomItemWithComponent(LayerId layerId, int num);

        List<Entitas.Entity> FindItemListWithComponent(LayerId layerId, List<int> cids);

        List<Entitas.Entity> FindItemsAtSameRow(int index);

        List<Entitas.Entity> FindItemsAtSameColumn(int index);

        int FindFirstCanPlaceSpecial();
    }
}
