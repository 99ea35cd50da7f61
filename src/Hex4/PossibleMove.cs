using System.Collections.Generic;

namespace Alsanor.Hex4
{
    /// <summary>
    /// A swap the player could make and the combos it would give.
    /// </summary>
    public class PossibleMove
    {
        public Move move;
        public List<Combo> resultingCombos = new List<Combo>();
    }
}
