/*
 * A command that runs when the app returns from the background. It turns off UI auto transitions,
 * pauses the game, then starts a user sync and a config sync, each dispatched with 2.0f and a
 * completion callback. The game resumes only after both callbacks have run, and the two callbacks
 * can run in either order.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
    public class AwakeFromBackground : Command
    {
        [Inject]
        public IUIFlow uiFlow { get; set; }

        [Inject]
        public SyncUserSignal syncUser { get; set; }

        [Inject]
        public SyncConfigSignal syncConfig { get; set; }

        [Inject]
        public PauseGameSignal pauseGame { get; set; }

        [Inject]
        public ResumeGameSignal resumeGame { get; set; }

        public override void Execute()
        {
            uiFlow.autoTransitionsEnabled = false;
            pauseGame.Dispatch();

            // The two flags are shared with the closures below, and each callback checks the
            // other's flag. For example, if the user sync finishes first, it sets syncUserSuccess.
            // When the config sync finishes later, it sees that flag and resumes the game.
            // Whichever callback runs second is the one that resumes.
            var syncUserSuccess = false;
            var syncConfigSuccess = false;

            // The callbacks capture these local copies rather than reading the command's
            // properties when they later run.
            var resumeGame_ = resumeGame;
            var uiFlow_ = uiFlow;

            syncUser.Dispatch(2.0f, () => {
                if (syncConfigSuccess) {
                    uiFlow_.autoTransitionsEnabled = true;
                    resumeGame_.Dispatch();
                } else {
                    syncUserSuccess = true;
                }
            });

            syncConfig.Dispatch(2.0f, () => {
                if (syncUserSuccess) {
                    uiFlow_.autoTransitionsEnabled = true;
                    resumeGame_.Dispatch(null);
                } else {
                    syncConfigSuccess = true;
                }
            });
        }
    }
}
