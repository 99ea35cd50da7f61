using System.Collections.Generic;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Level objective: collect amount gems of any of the colours.
    /// </summary>
    public class ColorWinningCondition
    {
        public IList<ColorId> colors = new List<ColorId>();
        public int amount;
    }
}
