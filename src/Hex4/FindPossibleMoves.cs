using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Finds the swaps the player could make from the given cells (FindPossibleMovesSignal: the
	/// list to fill, the cells, and whether to stop at the first move), as
	/// IFindPossibleMovesHelper finds them, a swap of a special included; each pair of cells once.
	/// </summary>
	public class FindPossibleMoves : Command
	{
		[Inject]
		public IList<PossibleMove> possibleMoves { get; set; }

		[Inject]
		public IList<int> indices { get; set; }

		[Inject]
		public bool quitEarly { get; set; }

		[Inject]
		public IFindPossibleMovesHelper findPossibleMovesHelper { get; set; }

		public override void Execute()
		{
			if (possibleMoves == null || indices == null)
			{
				return;
			}
			findPossibleMovesHelper.Execute(possibleMoves, indices, quitEarly);
		}
	}
}
