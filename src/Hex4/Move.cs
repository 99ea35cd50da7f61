/*
 * Holds the origin and target indices of the current move and whether a drag has started.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class Move : ICurrentMove
    {
        public int origin { get; set; }
        public int target { get; set; }
        public bool dragStarted { get; set; }

        public Move()
        { }
    }
}
