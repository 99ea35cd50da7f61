using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Sweeps one colour as the wave passes (SweepNextColorSignal): the next colour of the sweep
	/// that is not swept yet (IColorSweeps) is cleared from the board (SolveColorsSignal, which hits
	/// every item of it), recorded as swept, and counted as one cascade of the sweep. A lightning
	/// bolt runs from the sweep's origin to the cleared cells, which the wave reaches from the top
	/// centre of the board outwards and down (ShowLightningBoltEffectSignal). With no colour left
	/// the sweep is over and its origin is let go.
	/// </summary>
	public class SweepNextColor : Command
	{
		[Inject]
		public IColorSweeps colorSweeps { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public SolveColorsSignal solveColors { get; set; }

		[Inject]
		public ShowLightningBoltEffectSignal showLightningBoltEffect { get; set; }

		public override void Execute()
		{
			ColorId color = colorSweeps.GetNextSweepColor();
			if (color == ColorId.None)
			{
				colorSweeps.origin = null;
				colorSweeps.SetColors(null);
				return;
			}

			var cleared = new List<int>();
			var colorRef = new ReturnValue<ColorId> { value = color };
			solveColors.Dispatch(colorRef, cleared);
			colorSweeps.AddSweep(color);
			colorSweeps.cascadeCount += 1;

			Entity origin = colorSweeps.origin;
			if (origin != null && cleared.Count > 0)
			{
				SortFromTopCentre(cleared);
				showLightningBoltEffect.Dispatch(ItemEventId.ElectricBolt, origin, cleared, colorRef.value);
			}
		}

		private void SortFromTopCentre(List<int> cells)
		{
			int topCentre = board.GetIndex(board.width / 2, 0);
			cells.Sort((a, b) => board.GetDistance(topCentre, a).CompareTo(board.GetDistance(topCentre, b)));
		}
	}
}
