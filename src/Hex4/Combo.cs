using System.Collections.Generic;

namespace Alsanor.Hex4
{
    /// <summary>
    /// A match found on the board: the board indices of its items and their colour. Three or more
    /// items are a normal match; two items are a swap of specials.
    /// </summary>
    public class Combo
    {
        public ColorId color;
        public List<int> items = new List<int>();
    }
}
