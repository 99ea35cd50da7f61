/*
 * Unlock cost for one level number, given as friend points and coins.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface ILevelUnlock : IUpdateable
	{
		int levelNO { get; set; }
		int needFriendPoint { get; set; }
		int needCoin { get; set; }

	}
}
