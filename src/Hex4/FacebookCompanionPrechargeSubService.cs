using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The friends who sent a companion precharge for a level (a "send_companion_precharge"
	/// request): each helper adds to the companion's charge when the level starts. Helpers are
	/// kept by level index and saved with the service's data (FacebookService.SavePersistentData).
	/// </summary>
	public class FacebookCompanionPrechargeSubService
	{
		private readonly FacebookService _facebook;
		private Dictionary<int, List<string>> _helpers = new Dictionary<int, List<string>>();

		public FacebookCompanionPrechargeSubService(FacebookService facebook)
		{
			_facebook = facebook;
		}

		/// <summary>
		/// The helpers of the level, as Facebook users (known friends with their names); an empty
		/// list when there are none.
		/// </summary>
		public List<FacebookUser> GetHelperForLevel(int level)
		{
			List<FacebookUser> users = new List<FacebookUser>();
			List<string> ids;
			if (!_helpers.TryGetValue(level, out ids))
				return users;
			foreach (string id in ids)
				users.Add(_facebook.basicDataService.FindUser(id) ?? new FacebookUser(id));
			return users;
		}

		/// <summary>
		/// Counts each friend once a level.
		/// </summary>
		public void AddHelper(int level, string facebookId)
		{
			if (string.IsNullOrEmpty(facebookId))
				return;
			List<string> ids;
			if (!_helpers.TryGetValue(level, out ids))
			{
				ids = new List<string>();
				_helpers[level] = ids;
			}
			if (!ids.Contains(facebookId))
				ids.Add(facebookId);
		}

		public Dictionary<int, List<string>> helpers
		{
			get { return _helpers; }
			set { _helpers = value ?? new Dictionary<int, List<string>>(); }
		}
	}
}
