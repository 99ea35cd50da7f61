/*
 * Nested dictionaries of forbidden-position entries. GetForbiddenPosition looks up one entry by
 * animation id and background id.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMP_Position_ForbiddenDic : IUpdateable
	{
		Dictionary<int, Dictionary<int, IMP_Position_Forbidden>> positionForbiddenDic { get; }

		IMP_Position_Forbidden GetForbiddenPosition(int anim_id, int bg_id);
	}
}
