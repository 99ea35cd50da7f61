/*
 * Runs at the end of the headless app's init chain. It records the start time, refreshes state
 * from the config, mediates the context view, and then sends the "!Init" managed-view event.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class StartHeadlessApp : Command
    {
        [Inject]
        public ITimeTicker timeTicker { get; set; }

        [Inject]
        public IContextView view { get; set; }

        [Inject]
        public RefreshFromConfigSignal refreshFromConfig { get; set; }

        [Inject]
        public Alsanor.Strange.Mediators.MediateViewSignal mediateView { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }


        public override void Execute()
        {
            Log.Info("STARTING APP ...");

            // The start time is set before anything else in the startup sequence.
            timeTicker.startTime = Alsanor.ThreadSafe.Time.EpochTime();

            refreshFromConfig.Dispatch();

            // The view is mediated before "!Init" is sent, so any mediators it creates exist when
            // that event arrives.
            mediateView.Dispatch(view);
            managedViewEvent.Dispatch("!Init");

            Log.Info("STARTING APP DONE.");
        }
    }
}
