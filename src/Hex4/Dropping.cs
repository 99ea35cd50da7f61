/*
 * Holds one flag that says whether spawning should happen.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class Dropping : IDropping
    {
        public bool shouldSpawn { get; set; }
    }
}
