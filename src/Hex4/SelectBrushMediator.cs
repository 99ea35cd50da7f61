/*
 * Fills the brush selector with one brush per editor category on its first refresh. When a brush
 * is picked, it moves the editor to that category's first brush and closes the selector through a
 * screen-scoped event.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Hex4;


namespace Alsanor.Hex4
{
	internal class SelectBrushMediator : ManagedMediator<ISelectBrushView>
	{
		private bool _isInitialized = false;

		[Inject]
		public ILevelEditor editor { get; set; }

		protected override void WireUp ()
		{
			view.onClose += this.OnClose;
			view.onSelect += this.OnSelect;
		}

		private void SetBrushCategories(){
			IList<BrushCategory> brushCategories = editor.brushCategories;

			for (int i = 0; i < brushCategories.Count; i++) {
				var spriteId = brushCategories [i].spriteId;
				view.AddBrush (i, spriteId);
			}
		}

		protected override void TearDown ()
		{
			view.onClose -= this.OnClose;
			view.onSelect -= this.OnSelect;
		}

		public override void RefreshView ()
		{
			// Keeps later refreshes from adding the brushes a second time.
			if (!_isInitialized) {
				_isInitialized = true;
				SetBrushCategories ();
			}
		}

		private void OnClose ()
		{
			this.managedViewEvent.Dispatch (_screenId + "!CloseBrushSelector");
		}

		private void OnSelect (int index)
		{
			// The category is set first, so brushCategory is read with the newly chosen index.
			editor.categoryIndex = index;
			editor.brushIndex = editor.brushCategory.startIndex;

			OnClose ();
		}
	}
}
