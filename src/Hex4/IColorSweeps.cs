/*
 * Tracks color sweeps. Sweeps are added per ColorId, sweep and color counts are read back, and the
 * next start and sweep colors are drawn after a color list is given through SetColors.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IColorSweeps
	{
		int sweepCount{ get; }
		int colorCount { get; }
		int cascadeCount { get; set;}

		Entitas.Entity origin { get; set;}
		
		void AddSweep(ColorId colorId);
		ColorId GetNextStartColor();
		ColorId GetNextSweepColor();
		void SetColors(IList<ColorId> colors);
	}
}
