/*
 * Declares a mediated view that hands out its IHex4Context through GetContext.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IContextView : IMediatableView
	{
		IHex4Context GetContext();
	}
}
