/*
 * Stores the user's data as a versioned key-value document with bucket and file name "userData",
 * at format version 4. Migrations 2 to 4 are added after base initialization. A new merge handler
 * is created on each access. After a data conflict is handled, refreshUserSignal is dispatched, so
 * it must be assigned by then.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    public class UserDataService : KeyValueStoreService, IAsyncService, IKeyValueStore, IUserDataService
    {
        public const int FORMAT_VERSION = 4;

        public RefreshUserSignal refreshUserSignal { get; set; }

        public UserDataService()
        {
        }

        protected override string bucketName { get { return "userData"; } }
        protected override string fileName { get { return "userData"; } }
        protected override IMergeHandler mergeHandler { get { return new UserDataMergeHandler(); } }
        protected override int formatVersion { get { return UserDataService.FORMAT_VERSION; } }

        protected override void Initialize()
        {
            base.Initialize();
            _migrations.Add(new Migration2());
            _migrations.Add(new Migration3());
            _migrations.Add(new Migration4());
        }

        public override void PostHandleDataConflict(JSONNode mergeData)
        {
            refreshUserSignal.Dispatch(new ReturnValue<bool>());
        }
    }
}
