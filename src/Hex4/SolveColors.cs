using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Clears one colour from the board (SolveColorsSignal: the colour, and the list that gets the
	/// cells it hit), as a rainbow does and the colour companions do. A colour that is no real one
	/// (a rainbow swapped with another special, or activated by a hit) becomes the colour with the
	/// most items on the board; the chosen colour is written back. Every item of that colour is
	/// hit on all its layers.
	/// </summary>
	public class SolveColors : Command
	{
		[Inject]
		public ReturnValue<ColorId> color { get; set; }

		[Inject]
		public List<int> indices { get; set; }

		[Inject]
		public FindSolvableColorsSignal findSolvableColors { get; set; }

		[Inject]
		public HitAllLayersSignal hitAllLayers { get; set; }

		public override void Execute()
		{
			if (color == null)
			{
				return;
			}
			var solvable = new Dictionary<ColorId, IList<int>>();
			findSolvableColors.Dispatch(solvable, false);

			ResolveColor(color, solvable);

			IList<int> cells;
			if (!solvable.TryGetValue(color.value, out cells))
			{
				return;
			}
			foreach (int index in cells)
			{
				hitAllLayers.Dispatch(index, false);
				if (indices != null && !indices.Contains(index))
				{
					indices.Add(index);
				}
			}
		}

		/// <summary>
		/// A colour that is no real one becomes the colour with the most solvable cells.
		/// </summary>
		internal static void ResolveColor(ReturnValue<ColorId> color, IDictionary<ColorId, IList<int>> solvable)
		{
			if (color.value < ColorId.Color0 || color.value >= ColorId.None)
			{
				color.value = MostCommon(solvable);
			}
		}

		private static ColorId MostCommon(IDictionary<ColorId, IList<int>> solvable)
		{
			ColorId best = ColorId.None;
			int bestCount = 0;
			for (ColorId candidate = ColorId.Color0; candidate < ColorId.None; candidate++)
			{
				IList<int> cells;
				if (solvable.TryGetValue(candidate, out cells) && cells.Count > bestCount)
				{
					best = candidate;
					bestCount = cells.Count;
				}
			}
			return best;
		}
	}
}
