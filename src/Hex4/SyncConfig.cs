/*
 * Syncs configuration. On the first authenticated frame it asks the config service to fetch, then
 * waits until the service is no longer waiting for the server, and applies any pending update
 * through the refresh signal before finishing.
 */
namespace Alsanor.Hex4
{
    public class SyncConfig : SyncBase
    {
        [Inject]
        public RefreshFromConfigSignal refreshFromConfig { get; set; }

        protected override void TriggerSync()
        {
            configService.FetchConfigs();
            _syncTriggered = true;
        }

        protected override void ReadData()
        {
            refreshFromConfig.Dispatch();
        }

        protected override void UpdateOnAuthenticated()
        {
            if (!_syncTriggered)
            {
                TriggerSync();
            }
            else if (configService.state != ServiceState.WaitingForServer)
            {
                // Finish gets true only when a pending update was applied, which triggers the app
                // UI refresh.
                bool updated = false;
                if (configService.updatePending)
                {
                    Log.Info("APP : UPDATING CONFIG FROM NETWORK");
                    ReadData();
                    updated = true;
                }
                Finish(updated);
            }
        }
    }
}
