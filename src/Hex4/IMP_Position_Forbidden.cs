/*
 * Forbidden positions for an animation and background pair, kept as a string and also given as a
 * List<int> by GetForbiddenPos.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMP_Position_Forbidden : IUpdateable
	{
		int animationID { get; set; }
		int bgID { get; set; }
		string forbiddenPos { get; set; }

		List<int> GetForbiddenPos();
	}
}
