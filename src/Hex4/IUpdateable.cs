/*
 * Common refresh contract: implementers read their state from a JSONNode in Update.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IUpdateable
	{
		void Update (JSONNode data);
	}
}
