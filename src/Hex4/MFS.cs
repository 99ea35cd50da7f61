using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Settings of the next friend picker request ("invite", "ask_for_energy", ...), set by the
	/// mediator that opens the picker and read by MFSMediator.
	/// </summary>
	public class MFS : IMFS
	{
		public MFS()
		{
			Reset();
		}

		public string type { get; set; }

		public Dictionary<string, object> parameters { get; set; }

		public List<FacebookUser> ignoreUsers { get; set; }

		public bool includeUsersPlayingGame { get; set; }

		public void Reset()
		{
			type = null;
			parameters = new Dictionary<string, object>();
			ignoreUsers = new List<FacebookUser>();
			includeUsersPlayingGame = false;
		}
	}
}
