/*
 * Holds climber state: a shouldClimb flag and a get-only list of entities in climbersReachedTop.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IClimber
	{
		bool shouldClimb { get; set; }
		IList<Entitas.Entity> climbersReachedTop { get; }
	}
}
