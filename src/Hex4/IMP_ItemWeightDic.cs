/*
 * Item weight entries keyed by int id, with a single-entry lookup.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMP_ItemWeightDic : IUpdateable
	{
		Dictionary<int, IMP_ItemWeight> itemWeightDic { get; }

		IMP_ItemWeight GetItemWeight(int id);
	}
}
