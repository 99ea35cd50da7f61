/*
 * Boss definition filled by GameConfig. partOffsets default to four neighbor offsets starting with
 * NONE, and GameConfig does not set them.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4 {
	public class BossData {
		public string name;
        public int hitpoints;
        public int interval;
		public string pattern;
		public int[] partOffsets = { BoardNeighbors.NONE, BoardNeighbors.SOUTH_WEST, BoardNeighbors.SOUTH, BoardNeighbors.SOUTH_EAST };
		public List<AttackData> attacks;
    }
}
