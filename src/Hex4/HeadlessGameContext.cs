/*
 * Builds the game context for headless runs. Its async init signal carries a chain of commands:
 * first the binding commands for models, commands, cross-context values, signals and mediators,
 * then the Init commands for the round, companion, phases, board, neighbor map, board items,
 * colors, connections, boosts and game. The sync init signal has no commands.
 */
using strange.extensions.context.api;
using strange.extensions.command.impl;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    public class HeadlessGameContext : Hex4Context, IHeadlessHex4Context
    {
        public HeadlessGameContext(IContextView view) : base(view)
        {
        }
        
        protected override void BindAsyncInitCommands()
        {
            // The binding commands come before the Init commands in this chain. InitGame comes
            // last.
            BindAsyncInitContextSignal().
                To<BindGameModels>().
                To<BindGameCommands>().
                To<BindCrossContextToGame>().
                To<BindGameSignals>().
                To<BindGameMediators>().
                To<InitRound>().
                To<InitCompanion>().
                To<InitGamePhases>().
                To<InitBoard>().
                To<InitNeighborMap>().
                To<InitAllBoardItems>().
                To<InitRandomColors>().
                To<InitConnections>().
                To<InitBoostInfo>().
                To<InitGame>();
        }

        protected override void BindSyncInitCommands()
        {
            BindSyncInitContextSignal();
        }
        
        /// <summary>
        /// Exposes the base context's commandBinder through the interface explicitly.
        /// </summary>
        strange.extensions.command.api.ICommandBinder IHeadlessHex4Context.commandBinder
        {
            get
            {
                return commandBinder;
            }
        }

    }
}
