/*
 * Context whose async init chain binds models, commands, signals and mediators. It then
 * initializes round, companion, phases, board, neighbor map, items, random colors and connections,
 * and ends with cross-context bindings. The sync chain initializes boost info, then the game.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;

namespace Alsanor.Hex4
{
	public class GameContext : Hex4Context
	{
		public GameContext( IContextView view) : base(view) {}

		protected override void BindAsyncInitCommands() 
		{
			BindAsyncInitContextSignal()
				.To<BindGameModels>()
				.To<BindGameCommands>()
				.To<BindGameSignals>()
				.To<BindGameMediators>()
				.To<InitRound>()
				.To<InitCompanion>()
				.To<InitGamePhases>()
				.To<InitBoard>()
				.To<InitNeighborMap>()
				.To<InitAllBoardItems>()
				.To<InitRandomColors>()
				.To<InitConnections>()
				.To<BindCrossContextToGame>();
		}

		protected override void BindSyncInitCommands() 
		{
			BindSyncInitContextSignal()
				.To<InitBoostInfo>()
				.To<InitGame>();
		}
	}
}
