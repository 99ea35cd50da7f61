/*
 * User-data stub. LoadFromDisk returns null, and writing, syncing, pulling and conflict handling
 * do nothing. The properties are plain auto-properties that keep whatever is assigned to them.
 */
using System;
using UnityEngine;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    public class HeadlessUserDataService : IUserDataService
    {
        public JSONNode LoadFromDisk()
        {
            return null;
        }

        public void WriteToDisk(JSONNode data)
        {
        }

        /// <summary>
        /// The callback is never invoked, so callers that wait on it get no completion.
        /// </summary>
        public void SynchronizeWithNetwork(JSONNode data, Action<bool> callback = null)
        {
        }

        /// <summary>
        /// The callback is never invoked here either.
        /// </summary>
        public void PullSaveData(Action<bool> callback = null)
        {
        }

        public void PostHandleDataConflict(JSONNode mergeData)
        {
        }

        public RefreshUserSignal refreshUserSignal
        {
            get;
            set;
        }

        public object dataLock
        {
            get;
            set;
        }

        public JSONNode data
        {
            get;
            set;
        }

        public ServiceState state
        {
            get;
            set;
        }

        public void DeleteUserData()
        {
        }
    }
}
