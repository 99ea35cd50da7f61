/*
 * Declares a refreshable collection of notices keyed by integer id, with one notice chosen to show
 * and a skip list of ints. It offers two list queries and a check, and two of these take a maximum
 * level.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface INoticeList : IUpdateable
	{
		INotice showNotice { get; set; }

		bool pop_up { get; set; }
		int unlock_level { get; set; }

		Dictionary<int, INotice> noticeDic { get; }

		ILocalizationService localizationService { get; set; }

		List<INotice> GetAvailableNotice ();

		List<int> skipList { get; }

		List<INotice> GetNoticeList(int maxLevel);

		void CheckByLevel(int maxLevel);

	}
}
