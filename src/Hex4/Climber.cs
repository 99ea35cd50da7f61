using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Holds a climb flag and a list of entities that reached the top.
    /// </summary>
    public class Climber : IClimber
    {
        public bool shouldClimb { get; set; }

        public IList<Entity> climbersReachedTop { get; private set; }

        public Climber()
        {
            // The list is built once and only its contents are meant to change, since the setter
            // is private.
            climbersReachedTop = new List<Entity>();
        }
    }
}
