/*
 * Component holding a count and a board index, both plain integers.
 */
namespace Alsanor.Hex4
{
	public class CreatingSuperGem : Hex4Component
	{
		public int count;
		public int index;
	}
}
