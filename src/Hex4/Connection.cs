/*
 * Component holding one string id for a connection.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class Connection : Hex4Component
    {
        public string id;
	}
}
