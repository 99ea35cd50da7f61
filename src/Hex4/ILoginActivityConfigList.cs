/*
 * IUpdateable list of login activity configs with a lookup by int id.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface ILoginActivityConfigList : IUpdateable
	{
		IList<ILoginConfig> LoginActivityConfigs { get; }

		ILoginConfig  GetLoginActivity(int id);

	}
}
