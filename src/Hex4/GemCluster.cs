using System.Collections.Generic;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Connected gems of one colour, as counted for adaptive colour spawning.
    /// </summary>
    public class GemCluster
    {
        public ColorId color;
        public List<int> indices = new List<int>();
    }
}
