/*
 * Declares a refreshable reward dictionary keyed by integer id, with a lookup that returns one
 * reward by id.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IRewardDic : IUpdateable
	{
		Dictionary<int, IReward> itemDic { get; }

		IReward GetItemByID (int id);
	}



}
