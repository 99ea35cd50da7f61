/*
 * Reads the editor HUD's buttons and keyboard input and republishes them as events for the
 * mediator to handle. The only state it holds is the brush preview, the category key list and the
 * visibility flag; the mediator sets these. Arrow keys step through brushes or categories, the
 * number-strip shortcuts set a brush index directly, and the category keys pick a category by
 * position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class EditorHUDView : WireableView, IEditorHUDView
	{
		public EditorBrush brush;
		
		// gui events to publish
		public event System.Action onSelectBrush = delegate {};
		/// <summary>
		/// Every event starts with an empty delegate, so it can be raised even when nothing has
		/// subscribed.
		/// </summary>
		public event System.Action onPlay = delegate {};
		public event System.Action onLevelSettings = delegate {};
		public event System.Action<bool> onClose = delegate {};
		public event System.Action onAdd = delegate {};
		public event System.Action onSubtract = delegate {};	
		public event System.Action<int> onCycleBrush = delegate {};
		public event System.Action<int> onCycleCategory = delegate {};
		public event System.Action<int> onSetBrush = delegate {};
		public event System.Action<int> onSetCategory = delegate {};
		
		// view properties
		public IList<KeyCode> categoryKeys 
		{ 
			// Only Update reads this list, and a key's position in it is the category index that
			// gets sent.
			private get; 
			set;
		}
		
		public bool isVisible
		{
			get;
			set;
		}

		// gui events 
		public void OnSelectBrush()
		{
			onSelectBrush();
		}
		
		public void OnPlay()
		{
			onPlay();
		}
		
		public void OnLevelSettings()
		{
			onLevelSettings();
		}
		
		public void OnDiscard()
		{
			// Discard and Save share one event, and the flag tells the handler whether to save.
			onClose(false);
		}
		
		public void OnSave()
		{
			onClose(true);
		}
		
		public void OnAdd()
		{
			onAdd();
		}
		
		public void OnSubtract()
		{
			onSubtract();
		}
		
		// view updates
		public void SetBrush(string spriteId)
		{
			brush.spriteId = spriteId;
		}
		
		/// <summary>
		/// A key's position in this array is the brush index passed to onSetBrush: Escape gives 0,
		/// Alpha1 gives 1, and so on up to Alpha9, which gives 9. The mediator clamps these to the
		/// current category's size.
		/// </summary>
		private static KeyCode[] BRUSH_KEYBOARD_SHORTCUTS = new KeyCode[] {
				KeyCode.Escape,
				KeyCode.Alpha1,
				KeyCode.Alpha2,
				KeyCode.Alpha3,
				KeyCode.Alpha4,
				KeyCode.Alpha5,
				KeyCode.Alpha6,
				KeyCode.Alpha7,
				KeyCode.Alpha8,
				KeyCode.Alpha9
		};


		/// <summary>
		/// Keys are read only while isVisible, which the mediator turns on in WireUp and RefreshView.
		/// </summary>
		void Update()
		{
			if (isVisible)
			{
				// cycle brush/category using arrow keys, or number strip
				if (Input.GetKeyDown(KeyCode.LeftArrow))
				{
					onCycleBrush(-1);
				}
				if (Input.GetKeyDown(KeyCode.RightArrow))
				{
					onCycleBrush( 1);
				}
				if (Input.GetKeyDown(KeyCode.UpArrow))
				{
					onCycleCategory(-1);
				}
				if (Input.GetKeyDown(KeyCode.DownArrow))
				{
					onCycleCategory( 1);
				}
				if (Input.GetKeyDown(KeyCode.Space))
				{
					OnSelectBrush();
				}
				// This loop does not break, so several shortcuts pressed in the same frame each
				// raise onSetBrush in array order, and the last one wins.
				for (int i = 0; i < BRUSH_KEYBOARD_SHORTCUTS.Length; ++i)
				{
					if (Input.GetKeyDown(BRUSH_KEYBOARD_SHORTCUTS[i]))
					{
						onSetBrush(i);
					}
				}
				for (int i = 0, l = categoryKeys.Count; i < l; ++i)
				{
					KeyCode keyCode = categoryKeys[i];
					if (Input.GetKeyDown(keyCode))
					{
						onSetCategory(i);
						// Only the first matching category key is handled, so a lower index takes
						// precedence.
						break;
					}
				}
			}
		}
	}
}
