/*
 * Component holding a single connection integer, starting at zero.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class BossComponent : Hex4Component
    {
        public int connection = 0;
    }
}
