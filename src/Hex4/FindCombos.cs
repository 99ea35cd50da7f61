using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Finds the combos through the given cells (FindCombosSignal: the list to fill, the cells,
	/// and whether to stop at the first combo), as IFindCombosHelper finds them.
	/// </summary>
	public class FindCombos : Command
	{
		[Inject]
		public IList<Combo> combos { get; set; }

		[Inject]
		public IList<int> indices { get; set; }

		[Inject]
		public bool quitEarly { get; set; }

		[Inject]
		public IFindCombosHelper findCombosHelper { get; set; }

		public override void Execute()
		{
			if (combos == null || indices == null)
			{
				return;
			}
			findCombosHelper.Execute(combos, indices, quitEarly);
		}
	}
}
