using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class UpdateMovesUI : Command 
	{
		[Inject]
		public IRound round { get; set; }
		
		[Inject]
		public MovesUpdatedSignal movesUpdated { get; set; }

		[Inject]
		public ILastHurrah lastHurrah { get; set; }
	
		public override void Execute() 
		{
			// maxMoves <= 0 means the level has endless moves. Feels wrong but this is how it's done currently.
			int movesRemaining = round.maxMoves <= 0 ? -1 : round.maxMoves - round.moves - lastHurrah.movesPlaced;
			// Last-hurrah placements also use up moves: 20 max, 15 made and 2 placed sends 3. The
			// value -1 stands for endless.
			movesUpdated.Dispatch( movesRemaining );
		}
	}
}
