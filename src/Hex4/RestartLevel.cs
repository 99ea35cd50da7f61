/*
 * Restarts the level in play by removing the running game and asking the view layer to rebuild it,
 * picking the restart event by the current level's type.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Removes the current game and, for Normal and Mini levels, sends a cleanup event and then a
    /// restart event.
    /// </summary>
    public class RestartLevel : Command
    {
        [Inject]
        public string screenId { get; set; }

        [Inject]
        public RemoveGameSignal removeGame { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public ILevelList levelList { get; set; }

        [Inject]
        public IUser user { get; set; }

        public override void Execute()
        {
            removeGame.Dispatch();

            // The type comes from the current level index. Types other than Normal and Mini get
            // only the game removal, with no view events.
            LevelType.TypeID levelType = LevelType.GetLevelType(levelList.currentLevelIndex);

            if ( levelType == LevelType.TypeID.Normal )
            {
                // The cleanup event is addressed to the injected screen id, while the restart
                // events carry no prefix.
                managedViewEvent.Dispatch(this.screenId + "!RestartCleanup");
                managedViewEvent.Dispatch("!Restart");
            }
            else if ( levelType == LevelType.TypeID.Mini )
            {
                managedViewEvent.Dispatch(this.screenId + "!RestartCleanup");
                managedViewEvent.Dispatch("!MiniRestart");
            }
        }
    }
}
