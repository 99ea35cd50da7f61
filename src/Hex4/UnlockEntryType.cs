/*
 * Fixes the entry types at 1 through 5; 0 names no member.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public enum UnlockEntryType
	{
		GachaEntry = 1,
		MissionEntry = 2,
		ActivityEntry = 3,
		MypageEntry = 4,
		PuzzleEntry = 5
	}
}
