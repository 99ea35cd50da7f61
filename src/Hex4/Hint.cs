using Entitas;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    /// <summary>
    /// The move currently suggested to the player and the items highlighted for it.
    /// </summary>
    public class Hint : IHint
    {
        public PossibleMove suggestedMove { get; set; }
        public IList<Entity> hintedItems { get; set; }

        public Hint()
        {
			hintedItems = new List<Entity>();
        }
    }
}
