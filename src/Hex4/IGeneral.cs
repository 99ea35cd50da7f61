/*
 * Exposes a read-only configVersion on an IUpdateable general config.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IGeneral: IUpdateable
	{
		int configVersion { get; }
	}
	

}
