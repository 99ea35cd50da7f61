/*
 * Carries a list of objective progress entries and a completion percentage, both settable by
 * callers.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    public class ScoreAndObjectivesUpdatedArgs : IScoreAndObjectivesUpdatedArgs
    {
        public IList<ObjectiveProgress> progress { get; set; }

        public float completionPercentage { get; set; }
	}
}
