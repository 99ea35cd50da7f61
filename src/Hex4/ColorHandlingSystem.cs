/*
 * Base for the colour-item systems: it hits all layers at an item's board cell, reads the colour
 * the item was activated with, and writes a delay onto every non-empty item across a set of cells.
 * A private helper reorders cells by their board distance from index 0.
 */
using System;
using System.Collections.Generic;
using Entitas;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public abstract class ColorHandlingSystem : Hex4System
    {
        [Inject]
        public HitAllLayersSignal hitAllLayers { get; set; }

        [Inject]
        public IBoard board { get; set; }

        protected void HitItem(Entity item)
        {
            var index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
            hitAllLayers.Dispatch(index, false);
        }

        protected ColorId GetColorId(Entity item)
        {
            return item.GetComponent<Activated>(CId.Activated).color;
        }

        /// <summary>
        /// Every non-empty item at each listed cell gets the same delay in the component id passed
        /// in, created if missing; the delay is returned unchanged.
        /// </summary>
        protected float AddAnimationDelay(List<int> affectedIndices, float delay, int delayComponent)
        {
            for (int i = 0, len = affectedIndices.Count; i < len; i++)
            {
                int index = affectedIndices[i];
                var items = board.GetItemsAt(index);
                for (int j = 0; j < items.Count; j++)
                {
                    var item = items[j];
                    if (!item.HasComponent(CId.Empty))
                    {
                        var delayComp = item.EnsureComponent<Delay>(delayComponent);
                        delayComp.delay = delay;
                    }
                }
            }
            return delay;
        }

        private List<int> SortIndices(List<int> indices)
        {
            var array = new List<IndexDistance>();

            for (int i = 0, indexCount = indices.Count; i < indexCount; i++)
            {
                var index = indices[i];
                var indexDistance = new IndexDistance
                {
                    index = index,
                    distance = board.GetDistance(0, index)
                };
                array.Add(indexDistance);
            }

            // Sorting pairs keeps each index tied to its distance; the sorted indices overwrite
            // the input list, which is also returned. Cells at distances 3, 1 and 2 end up ordered
            // 1, 2, 3.
            array.Sort((a, b) => a.distance.CompareTo(b.distance));
            for (int m = 0, j = array.Count; m < j; m++)
            {
                var indexDistance = array[m];
                indices[m] = indexDistance.index;
            }

            return indices;
        }

        private class IndexDistance
        {
            public int index;
            public float distance;
        }
    }
}
