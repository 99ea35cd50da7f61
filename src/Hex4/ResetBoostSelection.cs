/*
 * Hides the boost bubble, clears the selection marker on every selected index, then resets the
 * boost.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4 {
	public class ResetBoostSelection : Command {
		public ResetBoostSelection() {}

		[Inject]
		public IBoost boost { get; set; }
		[Inject]
		public ShowBoostBubbleSignal showBoostBubble { get; set; }
		[Inject]
		public SetSelectionSignal setSelection { get; set; }

		public override void Execute() {
            showBoostBubble.Dispatch(false, BoostType.None, null);
			// selectedIndices is an enumerator walked by hand; boost.Reset runs only after the
			// walk, so the indices are still available to clear.
			var enumerator = boost.selectedIndices;
			while (enumerator.MoveNext()) {
				int index = enumerator.Current;
				setSelection.Dispatch(index, false);
			}
			boost.Reset();
		}
	}
}
