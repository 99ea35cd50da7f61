/*
 * Mini characters keyed by int id, with single, list and per-level lookups. It carries a settable
 * localization service.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMiniCharDic : IUpdateable
	{
		ILocalizationService localizationService { get; set; }

		IDictionary<int, IMiniChar> miniChars { get; }

		IMiniChar getMiniCharByID(int id);
		List<IMiniChar> GetMiniCharsByID(List<int> ids);

		IMiniChar GetMiniCharByLevel(int level);

	}
}
