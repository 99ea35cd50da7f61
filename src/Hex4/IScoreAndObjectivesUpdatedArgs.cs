/*
 * Declares an argument holder that carries objective progress and a float completion percentage.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IScoreAndObjectivesUpdatedArgs
	{
		IList<ObjectiveProgress> progress { get; set; }
		float completionPercentage { get; set; }
	}
}
