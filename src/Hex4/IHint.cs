/*
 * Holds the current hint: a suggested PossibleMove and the hinted entities.
 */
using System.Collections.Generic;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public interface IHint
	{
		PossibleMove suggestedMove { get; set; }
		IList<Entitas.Entity> hintedItems { get; set; }
	}
}
