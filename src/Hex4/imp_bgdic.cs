/*
 * Backgrounds keyed by int id, with a single lookup by id.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMP_bgDic : IUpdateable
	{
		Dictionary<int, IMP_bg> bgDic { get; }

		IMP_bg GetBgByID(int id);
	}
}
