/*
 * Holds the delay and duration for one move.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class MoveTime : IMoveTime
    {
        public float delay { get; set; }
        public float duration { get; set; }

        public MoveTime()
        { }
    }
}
