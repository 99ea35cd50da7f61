/*
 * Mutable request settings: a type, a parameter dictionary, users to skip, and a flag to include
 * users playing the game, plus a Reset method.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IMFS
	{
		string type { get; set; }

		Dictionary<string, object> parameters { get; set; }

		List<FacebookUser> ignoreUsers { get; set; }

		bool includeUsersPlayingGame { get; set; }

		void Reset();
	}

}
