/*
 * Syncs the user. On the first authenticated frame it saves the user; once the user data service
 * is no longer waiting for the server, it refreshes the user and finishes.
 */
namespace Alsanor.Hex4
{
    public class SyncUser : SyncBase
    {
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public IUserDataService userDataService { get; set; }

        [Inject]
        public RefreshUserSignal refreshUser { get; set; }

        protected override void TriggerSync()
        {
            saveUser.Dispatch(false);
            _syncTriggered = true;
        }

        protected override void ReadData()
        {
            refreshUser.Dispatch(new ReturnValue<bool>());
        }

        protected override void UpdateOnAuthenticated()
        {
            if (!_syncTriggered)
            {
                TriggerSync();
            }
            else if (userDataService.state != ServiceState.WaitingForServer)
            {
                // The refresh listener reports through this holder whether user data changed. Its
                // value is read right after Dispatch returns and passed to Finish.
                ReturnValue<bool> updated = new ReturnValue<bool>();
                refreshUser.Dispatch(updated);
                Finish(updated.value);
            }
        }
    }
}
