/*
 * Component listing integer component ids to reload.
 */
using Entitas;

namespace Alsanor.Hex4
{
	class Reloadable : Hex4Component
	{
		public int[] componentIdsToReload;
	}
}
