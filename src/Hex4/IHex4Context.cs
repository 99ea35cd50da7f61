/*
 * Combines the Strange IContext and ICrossContextCapable interfaces with a StartSync call.
 */
using strange.extensions.context.api;

namespace Alsanor.Hex4
{
	public interface IHex4Context : IContext, ICrossContextCapable
	{
		void StartSync();
	}
}
