using System.Collections.Generic;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Extra moves (and boosts) offered when a round runs out of moves (boosts config).
    /// </summary>
    public class PostGamePackage
    {
        public int price { get; set; }
        public int moves { get; set; }
        public List<BoostType> boosts { get; set; }

        public PostGamePackage()
        {
            boosts = new List<BoostType>();
        }
    }
}
