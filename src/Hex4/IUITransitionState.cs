/*
 * Tracks views in transition through RegisterTransition and UnregisterTransition, and a duration
 * through RegisterTransitionDuration.
 */
namespace Alsanor.Hex4
{
	public interface IUITransitionState
	{
		bool transitionsActive { get; }
		int amountViewsInTransition { get; }
		float transitionDuration { get; }
		void RegisterTransition();
		void UnregisterTransition();
		void RegisterTransitionDuration(float duration);
	}
}
