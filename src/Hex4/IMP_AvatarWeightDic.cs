/*
 * Looks up avatar weight entries by background id, returning a list, or by single id.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IMP_AvatarWeightDic : IUpdateable
	{

		List<IMP_AvatarWeight> GetAvatarsOfBg(int bg_id);

		IMP_AvatarWeight GetAvatarWeightByID(int id);

	}
}
