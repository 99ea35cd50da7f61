/*
 * Tracks which colors a wheel still needs. Init clamps the count to between 4 and 6 and copies
 * that size's color set from a static table, so each wheel changes only its own list.
 * ActivateColor removes a color, picking a seeded random remaining one for ColorId.Random, and
 * IsComplete turns true once none remain.
 */
using System.Collections.Generic;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    class Wheel : Hex4Component
    {

        private static Dictionary<int, List<ColorId>> availableColors;
		
        private int _colorCount;
        private List<ColorId> _remainingColors;

        static Wheel()
		{
			availableColors = new Dictionary<int, List<ColorId>>();
			availableColors.Add(4, new List<ColorId>()
			    {
			        ColorId.Color0, ColorId.Color1, ColorId.Color2, ColorId.Color5
			    }
			);
			availableColors.Add(5, new List<ColorId>()
			    {
			        ColorId.Color0, ColorId.Color1, ColorId.Color2, ColorId.Color3, ColorId.Color5
			    }
			);
			availableColors.Add(6, new List<ColorId>()
			    {
			        ColorId.Color0, ColorId.Color1, ColorId.Color2, ColorId.Color3, ColorId.Color4, ColorId.Color5
			    }
			);
		}

        public void Init(int colorCount)
        {
            // For example, 3 becomes 4 and 8 becomes 6, so the lookup always hits one of the three
            // keys.
            if (colorCount < 4)
            {
                colorCount = 4;
            }
            else if (colorCount > 6)
            {
                colorCount = 6;
            }

            _colorCount = colorCount;
            // The copy keeps the shared static list unchanged when colors are removed.
            _remainingColors = new List<ColorId>(availableColors[colorCount]);
        }

        public ColorId ActivateColor(ColorId colorId)
        {
            if (colorId == ColorId.Random)
            {
                colorId = _remainingColors[SeededRandom.NextInt(_remainingColors.Count)];
            }
            // Removing a color that is not in the list leaves the list unchanged, and the color is
            // still returned.
            _remainingColors.Remove(colorId);
            return colorId;
        }

        public bool IsNeededColor(ColorId color)
        {
            // Random counts as needed regardless of which colors remain.
            return (_remainingColors.Contains(color) || color == ColorId.Random);
        }

        public bool IsComplete
        {
            get { return _remainingColors.Count == 0; }
        }
    }
}
