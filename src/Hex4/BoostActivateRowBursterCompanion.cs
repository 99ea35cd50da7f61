/*
 * Burns rows of the hex grid around the activated cell. Execute first requires a colored,
 * non-climbing item and nothing swap-blocking at the cell. DissolveRows then hits full rows around
 * y and partial rows at the edge, collecting each cell into affectedIndices and dispatching
 * hitCollateral for it. Afterwards the activated item gets a RowBurst event, the collected cells
 * get a delayed animation and a boss hit, and the handle-items phase is entered.
 */
using Entitas;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class BoostActivateRowBursterCompanion : BoostActivateCompanion
	{
		[Inject]
		public HitCollateralSignal hitCollateral { get; set; }

		[Inject]
		public IAnimationHelper animationHelper { get; set; }

		[Inject]
		public ISettings settings
		{
			get;
			set;
		}

		[Inject]
		public HitBossSignal hitBoss { get; set; }


		public override void Execute()
		{
			if (CanPutBurster(activatedIndex))
			{
				Entity itemEntity = board.GetItemAt(LayerId.Items, activatedIndex);
				var x = board.GetGridX(activatedIndex);
				var y = board.GetGridY(activatedIndex);

				var affectedIndices = new List<int>();
				DissolveRows(x, y, affectedIndices);


				var events = itemEntity.EnsureComponent<ItemEvents>(CId.ItemEvents);
				var e = new ItemEvents.Event { id = ItemEventId.RowBurst };
				events.events.Add(e);

				animationHelper.AddDelayedAnimation(activatedIndex, affectedIndices, settings.bulletAnimationDelay, 0.35f);

				hitBoss.Dispatch(affectedIndices, affectedIndices.Count, true);

				ActivatedCompanion();
				EnterHandleItemsPhase();
			}
		}

		private void DissolveRows(int x, int y, List<int> affectedIndices, bool onlyEverySecond = false)
		{
			// Example: rowBursterNum 4 gives n 2, so row y, rows y±1, then one partial row: y+2
			// for even x, y-2 for odd x. rowBursterNum 3 gives n 1, so row y plus partial rows y+1
			// and y-1.
			var n = settings.rowBursterNum / 2;
			DissolveRow(x, y, affectedIndices);
			if (settings.rowBursterNum % 2 == 0)
			{
				for (var i = 1; i < n; i++)
				{
					DissolveRow(x, y + i, affectedIndices);
					DissolveRow(x, y - i, affectedIndices);
				}
				DissolveRow(x, ((x % 2) != 1) ? y + n : y - n, affectedIndices, true);
			}
			else
			{
				for (var i = 1; i < n; i++)
				{
					DissolveRow(x, y + i, affectedIndices);
					DissolveRow(x, y - i, affectedIndices);
				}
				DissolveRow(x, y + n, affectedIndices, true);
				DissolveRow(x, y - n, affectedIndices, true);
			}

		}


		private void DissolveRow(int x, int y, List<int> affectedIndices, bool onlyEverySecond = false)
		{
			// An out-of-range x or y skips the whole row, so rows past the top or bottom edge
			// simply add nothing.
			if (x < 0 || x >= board.width || y < 0 || y >= board.height)
			{
				return;
			}

			for (var gridX = 0; gridX < board.width; gridX++)
			{
				// Example: x 2 on a board six wide keeps columns 1, 3 and 5.
				if (onlyEverySecond && Math.Abs(x - gridX) % 2 != 1)
				{
					continue; // We skip all tiles where x difference mod 2 is even
				}

				var selectedIndex = board.GetIndex(gridX, y);
				affectedIndices.Add(selectedIndex);
				hitCollateral.Dispatch(selectedIndex, false);
			}
		}

		private bool CanPutBurster(int index)
		{
			var items = board.GetItemsAt(index);
			var swapBlocking = false;
			var hasColorItem = false;
			foreach (var item in items)
			{
				swapBlocking |= item.HasComponent(CId.SwapBlocking);
				hasColorItem |= item.HasComponent(CId.ItemColor) && !item.HasComponent(CId.Climbing);
			}
			if (swapBlocking)
			{
				return false;
			}
			else
			{
				return hasColorItem;
			}
		}
	}
}
