/*
 * Numbers the six hex directions 0 to 5 clockwise from north with a running counter that ends at
 * six, beside two negative sentinel values.
 */
namespace Alsanor.Hex4
{
	public class BoardNeighbors
	{
		public static int BEAM = -2;
		public static int NONE = -1;

		public static int COUNT = 0;
		public static int NORTH      = COUNT++;
		public static int NORTH_EAST = COUNT++;
		public static int SOUTH_EAST = COUNT++;
		public static int SOUTH      = COUNT++;
		public static int SOUTH_WEST = COUNT++;
		public static int NORTH_WEST = COUNT++;


		/// <summary>
		/// Adds three and wraps by six, e.g. SOUTH_WEST 4 gives 7 % 6 = 1, NORTH_EAST.
		/// </summary>
		public static int OPPOSITE_OF (int dir) {
			int val = dir + 3;
			return val % AppConstants.FIELD_SIDES;
		}
	}
}
