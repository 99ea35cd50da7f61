using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services.Core.Data;
using Alsanor.Services.KeyValueStore;
using Alsanor.Services.SBS.Networking;
using Promises;

namespace Alsanor.Services.Core.Storage
{
	/// <summary>
	/// The backend's key-value store: one text per bucket and user, with its format version and a
	/// version tag (etag). Server calls:
	/// "kv/read" {"bucket", "user_id"} answers {"found", "data", "format_version", "etag"};
	/// "kv/write" {"bucket", "user_id", "data", "format_version", "etag"} answers
	/// {"status": "ok", "etag"}, or {"status": "conflict", "data", "format_version", "etag"} when
	/// the server holds a newer version than the etag sent. On a conflict the merge handler
	/// merges the two and the merged text is written against the server's etag, up to
	/// MaxMergeRounds times.
	/// </summary>
	public class SbsKeyValueStore
	{
		public const int MaxMergeRounds = 3;

		public Promise<SbsReadResult> ReadFromBucketAsync(string bucket)
		{
			return ReadFromBucketAsync(bucket, SBS.Authentication.GetUserContext().user_id, 0);
		}

		/// <summary>
		/// Reads another user's bucket (userId) as well as one's own. A missing bucket fulfils
		/// with Data null.
		/// </summary>
		public Promise<SbsReadResult> ReadFromBucketAsync(string bucket, string userId, int timeoutSeconds)
		{
			JSONNode body = JSON.Factory.CreateObjectAsNode();
			body.Add("bucket", bucket);
			body.Add("user_id", userId);

			return SbsClient.RequestAsync("kv/read", body, answer => {
				SbsReadResult result = new SbsReadResult();
				result.ETag = answer.GetString("etag");
				if (answer.GetBoolean("found", false))
					result.Data = new SbsRichData(answer.GetString("data"), answer.GetInt("format_version", 0));
				if (userId == SBS.Authentication.GetUserContext().user_id)
					SbsClient.SetEtag(EtagKey(bucket, userId), result.ETag);
				return result;
			});
		}

		public Promise<SbsWriteResult> WriteJsonToBucketAsync(string bucket, string json, int formatVersion, SbsMergeHandler mergeHandler)
		{
			string userId = SBS.Authentication.GetUserContext().user_id;
			return SbsClient.RunAsync(() => Write(bucket, userId, new SbsRichData(json, formatVersion), mergeHandler));
		}

		private SbsWriteResult Write(string bucket, string userId, ISbsData data, SbsMergeHandler mergeHandler)
		{
			string key = EtagKey(bucket, userId);
			ISbsData merged = null;
			for (int round = 0; ; round++)
			{
				JSONNode body = JSON.Factory.CreateObjectAsNode();
				body.Add("bucket", bucket);
				body.Add("user_id", userId);
				body.Add("data", data.Data);
				body.Add("format_version", data.FormatVersion);
				body.Add("etag", SbsClient.GetEtag(key));

				JSONNode answer = SbsClient.Request("kv/write", body);
				string etag = answer.GetString("etag");
				SbsClient.SetEtag(key, etag);

				if (answer.GetString("status") != "conflict")
					return new SbsWriteResult { Success = true, MergedSbsData = merged, ETag = etag };

				if (mergeHandler == null || round + 1 >= MaxMergeRounds)
					throw new SbsException("kv/write: conflict in bucket " + bucket + " not resolved");

				ISbsData serverData = new SbsRichData(answer.GetString("data"), answer.GetInt("format_version", 0));
				merged = mergeHandler(data, serverData);
				data = merged;
			}
		}

		private static string EtagKey(string bucket, string userId)
		{
			return "kv/" + userId + "/" + bucket;
		}
	}
}
