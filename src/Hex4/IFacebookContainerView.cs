/*
 * Declares a mediated container that wraps a sub view and reports FacebookState changes with a
 * bool result.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IFacebookContainerView : IMediatableView
	{
		IMediatableView subView { get; }
		bool FacebookStatusChanged(FacebookState state);
	}
}
