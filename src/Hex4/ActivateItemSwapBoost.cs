/*
 * Supplies the item swap boost with two random swappable cells as its selection through Activate;
 * Execute is inherited unchanged.
 */
using UnityEngine;
using strange.extensions.command.impl;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class ActivateItemSwapBoost : ActivateBoost
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        /// <summary>
        /// Collects every swappable index, shuffles them and selects the first two. With fewer than
        /// two swappable cells, nothing is selected.
        /// </summary>
        protected void Activate()
        {
            List<int> indices = new List<int>();
            for (int i = 0; i < board.count; i++)
            {
                if (itemHelper.IsSwappable(i))
                {
                    indices.Add(i);
                }
            }

            if (indices.Count >= 2)
            {
                indices.Shuffle();
                SetBoostSelection(indices[0]);
                SetBoostSelection(indices[1]);
            }
        }
    }
}
