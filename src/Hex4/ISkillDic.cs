/*
 * Declares refreshable skills keyed by integer id, with a lookup by id and a write-only
 * localization service.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface ISkillDic : IUpdateable
	{		
		ILocalizationService localizationService{
			set;
		}

		IDictionary<int, ISkill> skills { get; }

		ISkill getSkillByID (int id);
	}
}
