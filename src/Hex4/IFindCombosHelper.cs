/*
 * Execute takes a Combo list, an index list and a quitEarly flag, and returns void.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IFindCombosHelper
	{
		void Execute(IList<Combo> combos, IList<int> indices, bool quitEarly);
	}
}
