using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Starts the next wave of a colour sweep (StartNextSweepSignal) set off by the sweep's origin
	/// item (IColorSweeps.origin). The first wave takes the colours that are on the board, in the
	/// round's colour order (SetColors); each wave then starts with the first colour not swept yet
	/// and sweeps it (SweepNextColorSignal). When every colour is swept, or there is no origin, the
	/// sweep is over and its origin is let go.
	/// </summary>
	public class StartNextSweep : Command
	{
		[Inject]
		public IColorSweeps colorSweeps { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public FindSolvableColorsSignal findSolvableColors { get; set; }

		[Inject]
		public SweepNextColorSignal sweepNextColor { get; set; }

		public override void Execute()
		{
			if (colorSweeps.origin == null)
			{
				return;
			}
			if (colorSweeps.colorCount == 0)
			{
				colorSweeps.SetColors(ColorsOnBoard());
				colorSweeps.cascadeCount = 0;
			}
			if (colorSweeps.GetNextStartColor() == ColorId.None)
			{
				colorSweeps.origin = null;
				colorSweeps.SetColors(null);
				return;
			}
			sweepNextColor.Dispatch();
		}

		private IList<ColorId> ColorsOnBoard()
		{
			var solvable = new Dictionary<ColorId, IList<int>>();
			findSolvableColors.Dispatch(solvable, false);

			var colors = new List<ColorId>();
			if (round.colorOrder != null)
			{
				foreach (ColorId color in round.colorOrder)
				{
					if (solvable.ContainsKey(color) && !colors.Contains(color))
					{
						colors.Add(color);
					}
				}
			}
			for (ColorId color = ColorId.Color0; color < ColorId.None; color++)
			{
				if (solvable.ContainsKey(color) && !colors.Contains(color))
				{
					colors.Add(color);
				}
			}
			return colors;
		}
	}
}
