using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Sends one request to many friends at once (MFS, the multi-friend selector), e.g. a life
	/// to every friend of a highscore list or an ask for help. The friends that Facebook says got
	/// the request get their timer for the request type set (the send buttons wait on it), and
	/// the timers are saved.
	/// </summary>
	public class FacebookMFSSubService
	{
		private readonly FacebookService _facebook;

		public FacebookMFSSubService(FacebookService facebook)
		{
			_facebook = facebook;
		}

		public void SendRequests(string requestType, List<string> facebookIds, string title, string message, Dictionary<string, object> data)
		{
			if (facebookIds == null || facebookIds.Count == 0)
				return;
			Dictionary<string, object> payload = data == null ? new Dictionary<string, object>() : new Dictionary<string, object>(data);
			payload[FBParams.TYPE] = requestType;

			_facebook.SendAppRequest(message, facebookIds, title, payload, recipients => {
				foreach (string id in recipients)
				{
					FacebookUser friend = _facebook.basicDataService.FindUser(id);
					if (friend != null)
						friend.SetRequestTimer(requestType);
				}
				_facebook.SavePersistentData();
			});
		}
	}
}
