/*
 * Declares a write-only list of objective progress entries that a view receives.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IObjectivesView
	{
		IList<ObjectiveProgress> progress { set; }
	}


}
