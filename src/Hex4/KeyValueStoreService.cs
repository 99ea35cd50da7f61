/*
 * Keeps a JSON save state both in a signed local file and in a remote key-value bucket, and
 * upgrades older payloads through a list of migrations before they are read. KeyValueStoreService
 * loads and writes the file, and pushes to or pulls from the bucket only while the core service is
 * authenticated, tracking progress in state. A write conflict is resolved by migrating the server
 * copy, passing both copies to the merge handler and publishing the merged JSON as new data.
 * Subclasses supply the file name, bucket name, format version, merge handler and migrations.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Services;
using Alsanor.Services.Core.Storage;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core;
using Alsanor.Services.KeyValueStore;
using Alsanor.Foundation.Json;
using Promises;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Guarantees the SbsCoreService that Awake fetches is present on the same GameObject.
	/// </summary>
	[RequireComponent(typeof(SbsCoreService))]
	public class KeyValueStoreService : MonoBehaviour, IAsyncService, IKeyValueStore
	{
		/// <summary>
		/// Exposed through dataLock so callers can coordinate access to data; no method here locks
		/// on it.
		/// </summary>
		private object _dataLock = new object ();
		private SbsCoreService _sbsCoreService;
		private SbsSignedStorage _signedStorage;
		private SbsKeyValueStore _keyValueStore;

		/// <summary>
		/// Empty by default and filled by subclasses; migrations run in list order, each seeing the
		/// output of the previous one.
		/// </summary>
		protected IList<IMigration> _migrations = new List<IMigration> ();

		public ServiceState state { get; set; }
		public JSONNode data { get; private set; }
		public object dataLock {
			get {
				return _dataLock;
			}
		}

		private void Awake ()
		{
			_sbsCoreService = GetComponent<SbsCoreService> ();	
		}

		void Start ()
		{
			// Storage is created in Start, not Awake, so disk methods must not be called before
			// this component's Start has run.
			Initialize ();
		}

		protected virtual void Initialize ()
		{
			_keyValueStore = Services.SBS.KeyValueStore;
			SbsBasePathStorage baseStorage = new SbsBasePathStorage (ThreadSafe.Unity3D.Paths.ApplicationDataPath, new SbsFileStorage ());
			_signedStorage = new SbsSignedStorage (baseStorage, "SIGNED_STORAGE_SECRET_PLACEHOLDER");
		}

		public JSONNode LoadFromDisk ()
		{

			JSONNode data = null;

			// When Load yields nothing, null is returned and no migration runs.
			SbsRichData myData = _signedStorage.Load (fileName);

			if (myData != null) {
				// Migration rewrites the raw JSON text, so it must happen before deserializing.
				Migrate (myData);
				data = JSON.Deserialize (myData.Data);
			}

			Log.Info ("KVSTORE : DATA LOADED FROM DISK " + fileName);
			return data;
		}

		public void WriteToDisk (JSONNode data)
		{
			// Stamps the file with formatVersion, so later loads skip migrations whose version is
			// at or below it.
			_signedStorage.Save (fileName, JSON.Serialize (data, false, 1, ' '), formatVersion);
			Log.Info ("KVSTORE : DATA SAVED TO DISK " + fileName);
		}

		public void SynchronizeWithNetwork (JSONNode data, Action <bool> callback = null)
		{
			if (_sbsCoreService.state == AuthState.Authenticated) {
				Log.Info ("KVSTORE : TRY TO SYNCHRONIZED WITH SERVER " + bucketName);
				state = ServiceState.WaitingForServer;


				var onSuccess = new Promises.Promise<SbsWriteResult>.Fulfilled ((obj) => {		
					// HandleDataConflict may have set NewDataAvailable during the write; only the
					// waiting state is cleared so that signal survives.
					if (state == ServiceState.WaitingForServer) {
						state = ServiceState.Idle;
					}
					if (callback != null) {
						callback (true);
					}
					Log.Info ("KVSTORE : SYNCHRONIZED WITH SERVER BUCKET = " + bucketName + ", STATE = " + state);
				});

				var onError = new Promises.Promise<SbsWriteResult>.Failed ((error) => {

					// A failure always returns to Idle, even if a conflict merge had set
					// NewDataAvailable.
					state = ServiceState.Idle;

					if (callback != null) {
						callback (false);
					}

					Log.Info ("KVSTORE : FAILED TO WRITE DATA");
					Log.Info ("KVSTORE : WRITE FAILED WITH EXCEPTION " + error.Message);
				});

				// HandleDataConflict is handed to the store as the conflict resolver;
				// QueueOnMainThread delivers both callbacks on Unity's main thread.
				_keyValueStore.WriteJsonToBucketAsync (bucketName, JSON.Serialize (data, false, 1, ' '), formatVersion, HandleDataConflict)
					.QueueOnMainThread (onSuccess, onError);
			} else if (callback != null) {
				// Not being authenticated is reported as success, with nothing written.
				callback (true);
			}
		}

		public void PullSaveData (Action <bool> callback = null)
		{
			if (_sbsCoreService.state == AuthState.Authenticated) {
				Log.Info ("KVSTORE : TRY TO SYNCHRONIZED WITH SERVER " + bucketName);
				state = ServiceState.WaitingForServer;

				var onSuccess = new Promises.Promise<SbsReadResult>.Fulfilled ((serverData) => {		
					if (state == ServiceState.WaitingForServer) {
						state = ServiceState.Idle;
					}

					// A null payload means the bucket is empty; data is left unchanged and state
					// stays Idle.
					if (serverData.Data != null) {
						data = JSON.Deserialize (serverData.Data.Data);
						state = ServiceState.NewDataAvailable;
					}

					if (callback != null) {
						callback (true);
					}
					Log.Info ("KVSTORE : SYNCHRONIZED WITH SERVER BUCKET = " + bucketName + ", STATE = " + state);
				});

				var onError = new Promises.Promise<SbsReadResult>.Failed ((error) => {

					state = ServiceState.Idle;

					if (callback != null) {
						callback (false);
					}

					Log.Info ("KVSTORE : FAILED TO WRITE DATA");
					Log.Info ("KVSTORE : WRITE FAILED WITH EXCEPTION " + error.Message);
				});

				_keyValueStore
					.ReadFromBucketAsync (bucketName)
					.QueueOnMainThread (onSuccess, onError);
			} else if (callback != null) {
				callback (true);
			}
		}
		
		/// <summary>
		/// Only the server copy is migrated, because the local copy was just serialized with the
		/// current formatVersion.
		/// </summary>
		private ISbsData HandleDataConflict (ISbsData myData, ISbsData serverData)
		{
			Log.Info ("KVSTORE : MERGING BUCKET LOCAL DATA " + myData.Data);
			Log.Info ("KVSTORE : MERGING BUCKET SERVER DATA " + serverData.Data);
			
			
			Migrate (serverData);
			
			ISbsData result = mergeHandler.HandleMerge (myData, serverData);
			
			data = JSON.Deserialize (result.Data);
			state = ServiceState.NewDataAvailable;
			
			Log.Info ("KVSTORE : MEAGED BUCKET DATA  " + result.Data);
			// Runs after data is replaced, so overrides see the merged result.
			PostHandleDataConflict(data);
			return result;
		}
		
		public virtual void PostHandleDataConflict(JSONNode mergeData)
		{
			// Please override
		}
		
		/// <summary>
		/// Compares against the payload's original FormatVersion. Example: a version 2 payload with
		/// migrations 2, 3 and 4 runs 3 then 4.
		/// </summary>
		private void Migrate (ISbsData sbsData)
		{
			foreach (IMigration migration in _migrations) {
				if (sbsData.FormatVersion < migration.version) {
					migration.Migrate (sbsData);
				}
			}
		}

		/// <summary>
		/// Payloads saved with the default -1 are below every shown migration version, so all of
		/// them run on load.
		/// </summary>
		protected virtual int formatVersion {
			get {
				return -1;
			}
		}

		protected virtual string fileName {
			get {
				return null;
			}
		}

		protected virtual string bucketName {
			get {
				return null;
			}
		}

		/// <summary>
		/// The default null must be overridden before any conflict can reach HandleMerge.
		/// </summary>
		protected virtual IMergeHandler mergeHandler {
			get {
				return null;
			}
		}

		public void DeleteUserData ()
		{
			// Removes only the local file; the server bucket is untouched.
			_signedStorage.Delete (fileName);
		}
	}

	public abstract class BaseMigration : IMigration
	{
		protected BaseMigration ()
		{
		}

		#region IMigration implementation

		/// <summary>
		/// Payloads whose FormatVersion is below this value trigger Migrate.
		/// </summary>
		public int version { get; set; }

		public virtual void Migrate (ISbsData sbsData)
		{
			Log.Info (" :: USER DATA : MIGRATE " + sbsData.FormatVersion + " -> " + version);
		}

		protected IDictionary<string, object> ToDict (string text)
		{
			object deserializedDate = Facebook.MiniJSON.Json.Deserialize (text);
			// A JSON object deserializes to Dictionary<string, object>; a top-level array or
			// scalar makes this cast throw.
			return (Dictionary<string, object>)deserializedDate;
		}
			
		protected string ToJson (object data)
		{
			string jsonBlob = Facebook.MiniJSON.Json.Serialize (data);
			return jsonBlob;
		}

		#endregion
	}

	class Migration2 : BaseMigration
	{
		public Migration2 ()
		{
			version = 2;
		}

		public override void Migrate (ISbsData sbsData)
		{
			base.Migrate (sbsData);

			IDictionary<string, object> data = ToDict (sbsData.Data);

			// Replaces any existing lists with empty ones.
			data ["levelStars"] = new List<int> ();
			data ["levelScores"] = new List<int> ();
			sbsData.Data = ToJson (data);
		}
	}

	class Migration3 : BaseMigration
	{
		public Migration3 ()
		{
			version = 3;
		}
		
		public override void Migrate (ISbsData sbsData)
		{
			base.Migrate (sbsData);
			
			IDictionary<string, object> data = ToDict (sbsData.Data);

			data["boosts"] = new Dictionary<BoostType, BoostData>();

			sbsData.Data = ToJson (data);
		}
	}
	class Migration4 : BaseMigration
	{
		public Migration4 ()
		{
			version = 4;
		}
		
		public override void Migrate (ISbsData sbsData)
		{
			base.Migrate (sbsData);
			
			IDictionary<string, object> data = ToDict (sbsData.Data);

			// Insert positions counted in the array as it was before any insertion.
			int [] newAreaIndexWithoutOffset = new int [] { 5, 25, 40, 55, 70, 85, 100, 115, 130};
			// added a new map -> require to insert an entry to the levelScores/Stars array
			
			IList scoresArray = data ["levelScores"] as IList;
			IList starsArray = data ["levelStars"] as IList;
			int offsetIndex = 0;
			for(int i=0; i < newAreaIndexWithoutOffset.Length; i++)
			{
				// Each earlier insert shifts later positions by one. Example: i=0 inserts at 5,
				// i=1 inserts at 26.
				offsetIndex = newAreaIndexWithoutOffset[i] + i;

				// Stops at the first area beyond the scores length. Example: with 30 scores,
				// inserts go at 5 and 26, then 42 is not below 32, so the loop breaks; stars get
				// an entry only where their own array reaches.
				if(offsetIndex < scoresArray.Count)
				{
					scoresArray.Insert(offsetIndex, 0);
					if(offsetIndex < starsArray.Count)
					{
						starsArray.Insert(offsetIndex, 0);
					}
				}
				else
				{
					break;
				}
			}
			sbsData.Data = ToJson (data);
		}
	}


	public class UserDataMergeHandler : IMergeHandler
	{
		public ISbsData HandleMerge (ISbsData myData, ISbsData serverData)
		{
			JSONNode localDict = JSON.Deserialize(myData.Data);
			
			
			JSONNode serverDict = JSON.Deserialize(serverData.Data);
			JSONNode mergedDict = MergeDictionaries(localDict, serverDict);
			
			// actually we want to write by default with the newestFormat version
			return new SbsRichData(JSON.Serialize(mergedDict, false, 1, ' '), 4);
		}

		public JSONNode MergeDictionaries(JSONNode localDict, JSONNode serverDict)
		{
			// Chooses one whole copy. Local wins when is_merger is true (or absent) and its
			// saveVer is at least the server's; for example, local 5 against server 5 keeps local,
			// while local 4 against server 5 takes the server copy.
			bool overwrite = localDict.GetBoolean("is_merger", true) && localDict.GetLong("saveVer", 0) >= serverDict.GetLong("saveVer", 0);
			
			if(overwrite)
			{
				return localDict;
			}
			return serverDict;
		}

		/// <summary>
		/// Takes the per-index maximum and copies the longer tail. Example: local [3,7] and server
		/// [5] give [5,7].
		/// </summary>
		private List<int> MergeLevelScores(JSONNode localDict, JSONNode serverDict)
		{
			JSONArray localScores = localDict.GetCollection("levelScores", null);
			JSONArray serverScores = serverDict.GetCollection("levelScores", null);
			
			List<int> levelScores = new List<int>();
			
			for(int i = 0; i < localScores.Count || i < serverScores.Count; ++i) {
				int score;
				
				if(i >= localScores.Count) {
					score = serverScores[i].AsInt();
				}
				else if(i >= serverScores.Count) {
					score = localScores[i].AsInt();
				}
				else {
					score = Math.Max(serverScores[i].AsInt(), localScores[i].AsInt());
				}
				levelScores.Add(score);
			}
			
			return levelScores;
		}
		
		/// <summary>
		/// Same per-index maximum rule as the scores, applied to levelStars.
		/// </summary>
		private List<int> MergeLevelStars(JSONNode localDict, JSONNode serverDict)
		{
			JSONArray localScores = localDict.GetCollection("levelStars", null);
			JSONArray serverScores = serverDict.GetCollection("levelStars", null);
			
			List<int> levelStars = new List<int>();
			
			for(int i = 0; i < localScores.Count || i < serverScores.Count; ++i) {
				int star;
				
				if(i >= localScores.Count) {
					star = serverScores[i].AsInt();
				}
				else if(i >= serverScores.Count) {
					star = localScores[i].AsInt();
				}
				else {
					star = Math.Max(serverScores[i].AsInt(), localScores[i].AsInt());
				}
				levelStars.Add(star);
			}
			
			return levelStars;
		}
	}
}
