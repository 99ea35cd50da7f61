/*
 * Execute takes a PossibleMove list, indices, quitEarly and a checkAlwaysSwappable flag that
 * defaults to true. FilterUniquePossibleMoves returns a list of unique moves.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IFindPossibleMovesHelper
	{
		void Execute(IList<PossibleMove> possibleMoves, IList<int> indices, bool quitEarly,bool checkAlwaysSwappable = true);
		List<PossibleMove> FilterUniquePossibleMoves(List<PossibleMove> possibleMoves);
	}
}
