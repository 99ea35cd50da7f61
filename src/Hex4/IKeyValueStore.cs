/*
 * Asynchronous service that holds save data as a JSONNode and can read and write it on disk.
 * Network sync and pull report success through optional bool callbacks. It exposes a dataLock
 * object for callers to lock around data access.
 */
using System;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core;

namespace Alsanor.Hex4
{
	public interface IKeyValueStore : IAsyncService
	{
		JSONNode data { get; }

		JSONNode LoadFromDisk();

		object dataLock { get; }

		void WriteToDisk(JSONNode data);

		void SynchronizeWithNetwork(JSONNode data, Action<bool> callback = null);

		void PullSaveData(Action<bool> callback = null);

		void PostHandleDataConflict(JSONNode mergeData);

		void DeleteUserData();
	}
}
