/*
 * Maps ColorId values to color codes, sprite ids and Unity colors, and maps a code back to an id.
 * It also lists all colors or those for a start id, and picks a random color.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IColors
	{
		IList<ColorId> allColors { get; }

		string GetColorCode(ColorId id);
		ColorId GetColorId(string colorCode);
		string GetSpriteId(ColorId id);
		Color GetColor(ColorId id);

		IList<ColorId> GetColorIds(ColorId startId);
		
		ColorId GetRandColor();
	}
}
