/*
 * The player's incoming Facebook requests and two queues of outgoing work. Refresh asks
 * FacebookService.GraphGet, and OnRequests replaces availableRequests with the answer.
 * DeleteRequest drops a request from the list at once but only queues its id. EnqueueAppRequest
 * queues sends, and nothing reaches Facebook until Flush. A refresh that arrives before Flush
 * still hides the queued deletions.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The Facebook requests (gifts, asks, thanks between friends) sent to the player. Refresh
	/// reads them ("/me/apprequests"); DeleteRequest takes one out of the list at once and
	/// EnqueueAppRequest queues one to a friend; Flush sends the queued deletions and requests
	/// to Facebook. onRequestsUpdate fires whenever the list changed.
	/// </summary>
	public class FacebookRequestSubService
	{
		private const string REQUESTS_QUERY = "/me/apprequests?fields=id,from,data,message,created_time";

		/// <summary>
		/// One queued outgoing request to a single friend id, kept until Flush sends it.
		/// </summary>
		private class AppRequest
		{
			public string type;
			public string to;
			public string title;
			public string message;
			public IDictionary<string, object> data;
		}

		private readonly FacebookService _facebook;
		/// <summary>
		/// Ids already gone from availableRequests but not yet deleted on Facebook; OnRequests
		/// filters against them.
		/// </summary>
		private readonly List<string> _deletions = new List<string>();
		private readonly List<AppRequest> _outgoing = new List<AppRequest>();

		public event Action onRequestsUpdate = delegate {};

		public FacebookRequestSubService(FacebookService facebook)
		{
			_facebook = facebook;
			availableRequests = new List<FBRequest>();
		}

		public List<FBRequest> availableRequests { get; private set; }

		public int availableRequestCount
		{
			get { return availableRequests.Count; }
		}

		public FBRequest GetFacebookRequest(string requestId)
		{
			return availableRequests.Find(r => r.id == requestId);
		}

		public void Refresh()
		{
			_facebook.GraphGet(REQUESTS_QUERY, OnRequests);
		}

		/// <summary>
		/// Also drops unflushed deletions and outgoing requests, so none of them is sent later.
		/// </summary>
		public void Clear()
		{
			availableRequests = new List<FBRequest>();
			_deletions.Clear();
			_outgoing.Clear();
			onRequestsUpdate();
		}

		public void DeleteRequest(string requestId)
		{
			FBRequest request = GetFacebookRequest(requestId);
			if (request == null)
				return;
			availableRequests.Remove(request);
			_deletions.Add(requestId);
			onRequestsUpdate();
		}

		public void EnqueueAppRequest(string requestType, string to, string title, string message, IDictionary<string, object> data)
		{
			_outgoing.Add(new AppRequest {
				type = requestType,
				to = to,
				title = title,
				message = message,
				data = data ?? new Dictionary<string, object>()
			});
		}

		/// <summary>
		/// Both queues are emptied as soon as the calls are made; the answers arrive in a later
		/// frame through FacebookService.
		/// </summary>
		public void Flush()
		{
			foreach (string requestId in _deletions)
				_facebook.GraphDelete("/" + requestId);
			_deletions.Clear();

			foreach (AppRequest request in _outgoing)
			{
				// A per-iteration copy, so each callback captures its own request rather than a
				// shared loop variable.
				AppRequest sent = request;
				_facebook.SendAppRequest(sent.message, new List<string> { sent.to }, sent.title, sent.data, recipients => {
					// The timer goes to the queued friend whenever the send succeeds, whatever the
					// recipients list holds.
					FacebookUser friend = _facebook.basicDataService.FindUser(sent.to);
					if (friend != null)
						friend.SetRequestTimer(sent.type);
				});
			}
			_outgoing.Clear();
		}

		private void OnRequests(IDictionary<string, object> answer)
		{
			List<FBRequest> requests = new List<FBRequest>();
			object data;
			if (answer.TryGetValue(FBParams.DATA, out data) && data is IList<object>)
			{
				foreach (object item in (IList<object>)data)
				{
					// Entries that are not objects or have no id are skipped.
					IDictionary<string, object> content = item as IDictionary<string, object>;
					object id;
					if (content == null || !content.TryGetValue(FBParams.ID, out id) || id == null)
						continue;
					// Requests deleted here but not yet flushed stay out of the list.
					if (_deletions.Contains(id.ToString()))
						continue;
					FBRequest request = new FBRequest(id.ToString());
					request.content = new Dictionary<string, object>(content);
					requests.Add(request);
				}
			}
			// The list is replaced, not merged, so it mirrors the latest answer minus pending
			// deletions.
			availableRequests = requests;
			Log.Info("FACEBOOK : " + requests.Count + " REQUESTS");
			onRequestsUpdate();
		}
	}
}
