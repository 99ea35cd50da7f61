using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Finds, colour by colour, the cells whose items a colour clear can take (FindSolvableColorsSignal:
	/// the dictionary to fill with colour to cells, and whether covered items are left out): the
	/// items of a real colour that are not being removed. With the bool, an item under a cover
	/// that blocks swaps or stops hits (a cage) is left out, since the clear would only hit its
	/// cover. Cells are in index order.
	/// </summary>
	public class FindSolvableColors : Command
	{
		[Inject]
		public IDictionary<ColorId, IList<int>> solvableColors { get; set; }

		[Inject]
		public bool excludeCovered { get; set; }

		[Inject]
		public IBoard board { get; set; }

		public override void Execute()
		{
			if (solvableColors == null)
			{
				return;
			}
			foreach (int index in board.allIndices)
			{
				Entity item = board.GetItemAt(LayerId.Items, index);
				if (item == null || !item.HasComponent(CId.ItemColor) || item.HasComponent(CId.ToBeRemoved))
				{
					continue;
				}
				ColorId color = item.GetComponent<ItemColor>(CId.ItemColor).id;
				if (color < ColorId.Color0 || color >= ColorId.None)
				{
					continue;
				}
				if (excludeCovered && IsCovered(index))
				{
					continue;
				}
				IList<int> cells;
				if (!solvableColors.TryGetValue(color, out cells))
				{
					cells = new List<int>();
					solvableColors[color] = cells;
				}
				cells.Add(index);
			}
		}

		private bool IsCovered(int index)
		{
			Entity cover = board.GetItemAt(LayerId.Covers, index);
			return cover != null && (cover.HasComponent(CId.SwapBlocking) || cover.HasComponent(CId.HitStopping));
		}
	}
}
