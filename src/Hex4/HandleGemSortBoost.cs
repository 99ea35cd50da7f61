/*
 * Boost handler whose IsSelectable always returns false, so the inherited Execute leaves every tap
 * without effect.
 */
using Entitas;
using strange.extensions.injector.impl;

namespace Alsanor.Hex4 {
	class HandleGemSortBoost : HandleBoost {
		public HandleGemSortBoost() {}

		[Inject]
		public FindSolvableColorsSignal findSolvableColors { get; set; }
		[Inject]
		public MoveItemToSignal moveItemTo { get; set; }
		[Inject]
		public EnterRenderDissolvingSignal enterRenderDissolving { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public IRound round { get; set; }

		protected override bool IsSelectable(int index) {
			return false;
		}
	}
}
