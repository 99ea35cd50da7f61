/*
 * Base for commands that sync data with the network within a time limit. Execute first applies the
 * data already on hand through ReadData. With a positive timeout it then keeps the command alive
 * and polls each frame, letting the subclass start and complete the sync while authenticated,
 * until the subclass or the timeout calls Finish. With no timeout it only starts the sync and
 * returns.
 */
using System;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public abstract class SyncBase : Command
    {
        /// <summary>
        /// Both fields are reset on every Execute; subclasses set _syncTriggered in TriggerSync.
        /// </summary>
        protected float _secondsPassed = 0;
        protected bool _syncTriggered = false;

        [Inject]
        public float timeout { get; set; }

        [Inject]
        public Action callback { get; set; }

        [Inject]
        public ISbsCoreService coreService { get; set; }

        [Inject]
        public IConfigService configService { get; set; }

        [Inject]
        public FrameUpdateSignal frameUpdate { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        public override void Execute()
        {
            Log.Info("APP : SYNCING DATA WITH NETWORK ...");
            _secondsPassed = 0;
            _syncTriggered = false;

            ReadData();

            if (timeout > 0)
            {
                frameUpdate.AddListener(OnUpdate);
                // Retain keeps the command from being released when Execute returns; Finish pairs
                // it with Release.
                Retain();
            }
            else
            {
                // Finish is not reached in this branch, so the callback is not invoked and no UI
                // refresh is dispatched.
                TriggerSync();
            }
        }

        protected abstract void ReadData();
        protected abstract void TriggerSync();

        protected void OnUpdate(float deltaTime)
        {
            _secondsPassed += deltaTime;
            if (_secondsPassed > timeout)
            {
                Log.Info("APP : SYNCING DATA TIME OUT " + _secondsPassed);
                Finish(false);
            }
            else
            {
                // Before authentication a frame only adds to the elapsed time.
                if (coreService.state == AuthState.Authenticated)
                {
                    UpdateOnAuthenticated();
                }
            }
        }

        protected abstract void UpdateOnAuthenticated();

        protected void Finish(bool updated)
        {
            Log.Info("APP : SYNCING DATA WITH NETWORK DONE");

            // The listener is removed before the callback, so no later frame can call Finish
            // again.
            frameUpdate.RemoveListener(OnUpdate);

            if (updated)
            {
                updateAppUI.Dispatch();
            }

            callback();
            Release();
        }
    }
}
