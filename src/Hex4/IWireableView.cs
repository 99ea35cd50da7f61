/*
 * Base for wireable views: a write-only orientatedView, plus Refresh and hide and show hooks
 * around loading.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IWireableView : IMediatableView
	{
		IOrientatedView orientatedView { set; }
		void Refresh ();
		void HideWhenLoading ();
		void ShowAfterLoading ();
	}
}
