/*
 * Connects the level editor's HUD view to the editor model, audio, config and game signals. WireUp
 * subscribes to the view's events and the frame update, and TearDown removes them all and turns
 * editor input off. RefreshView shows the HUD and sets a pending time in _activateTime;
 * OnFrameUpdate watches that time and dispatches editor input on once. Brush and category changes
 * write brushIndex and categoryIndex on the shared levelEditor. Play and Close save or reload the
 * level data before they dispatch a view event.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public class EditorHUDMediator : ManagedMediator<IEditorHUDView>
	{
		[Inject]
		public IAudioService audioService
		{
			get;
			set;
		}

		[Inject]
		public ActivateEditorInputSignal activateEditorInput
		{ 	
			get;
			set;
		}
		
		[Inject]		
		public FrameUpdateSignal onFrameUpdate
		{ 	
			get;
			set;
		}

		[Inject]
		public ILevelEditor levelEditor 
		{
			get; 
			set;
		}
		
		[Inject]
		public RemoveGameSignal removeGame  
		{
			get; 
			set;
		}
		
		[Inject]
		public ILevelList levelList 
		{
			get;
			set;
		}		
		
		[Inject]
		public WriteLevelsToDiskSignal writeLevelsToDisk 
		{
			get; 
			set;
		}	
		
		[Inject]
		public SaveLevelSettingsSignal saveLevelSettingsSignal
		{
			get;
			set;
		}		
		
		[Inject]
		public UpdateItemObjectiveSettingsSignal updateItemObjectives
		{
			get;
			set;
		}		
		
		[Inject]
		public IConfigService configService
		{
			get;
			set;
		}
		
		[Inject]
		public ManagedViewEventSignal managedViewEvent
		{
			get;
			set;
		}		

		/// <summary>
		/// float.MaxValue means no activation is pending, because Time.time can never exceed it in
		/// OnFrameUpdate.
		/// </summary>
		private float _activateTime = float.MaxValue;

		protected override void WireUp ()
		{
			view.onSelectBrush += SelectBrush;
			view.onPlay += Play;
			view.onClose += Close;
			view.onAdd += OnAdd;
			view.onSubtract += OnSubtract;
			view.onCycleBrush += CycleBrush;
			view.onCycleCategory += CycleCategory;
			view.onSetBrush += OnSetBrush;
			view.onSetCategory += OnSetCategory;
			
			onFrameUpdate.AddListener(OnFrameUpdate);
			
			view.categoryKeys = levelEditor.GetCategoryKeys();
			
			audioService.SetUserPreferences(false, false);	
			view.isVisible = true;
		}

		protected override void TearDown ()
		{
			view.onSelectBrush -= SelectBrush;
			view.onPlay -= Play;
			view.onClose -= Close;
			view.onAdd -= OnAdd;
			view.onSubtract -= OnSubtract;
			view.onCycleBrush -= CycleBrush;
			view.onCycleCategory -= CycleCategory;
			view.onSetBrush -= OnSetBrush;
			view.onSetCategory -= OnSetCategory;
			
			onFrameUpdate.RemoveListener(OnFrameUpdate);
			// Editor input is switched off here, so it stays off until a later RefreshView and
			// frame update turn it back on.
			activateEditorInput.Dispatch(false);			
		}

		/// <summary>
		/// Shows the HUD and delays editor input by half a second, e.g. refreshed at 10.0s, input
		/// turns on once Time.time passes 10.5s.
		/// </summary>
		public override void RefreshView ()
		{
			view.SetBrush(levelEditor.currentBrush.spriteId);	
			view.isVisible = true;
			_activateTime = Time.time + 0.5f;
			// A step of 0 leaves an in-range index as it is and wraps an out-of-range index left
			// over from another category, then redraws the brush sprite.
			CycleBrush(0);
		}
		
		void Play()
		{
			levelEditor.isActive = false;
			
			// Settings and item objectives are dispatched before the game is removed and the
			// cleanup event is sent, so the restarted level uses the edited data.
			saveLevelSettingsSignal.Dispatch();
			updateItemObjectives.Dispatch();
			removeGame.Dispatch();
			managedViewEvent.Dispatch("!RestartCleanup");

			// The restart event depends on the type of levelList.currentLevelIndex: Mini levels
			// get "!MiniRestart", and every other type gets "!Restart".
			LevelType.TypeID levelType = LevelType.GetLevelType( levelList.currentLevelIndex );
			if( levelType == LevelType.TypeID.Mini )
			{
				managedViewEvent.Dispatch("!MiniRestart");
			} 
			else
			{
				managedViewEvent.Dispatch("!Restart");
			}
		}
		
		void SelectBrush()
		{
			managedViewEvent.Dispatch("!SelectBrush");
		}
		
		void Close(bool saveChanges)
		{
			if (saveChanges)
			{
				saveLevelSettingsSignal.Dispatch();
				updateItemObjectives.Dispatch();
				writeLevelsToDisk.Dispatch();
				// Both branches reload levelList from the "levels" config. Saving only adds the
				// settings, objective and disk-write dispatches before the reload.
				levelList.Update(configService.configs["levels"]);
			}
			else
			{
				levelList.Update(configService.configs["levels"]);
			}
			managedViewEvent.Dispatch("!CloseEditor");
		}
		
		void OnAdd()
		{
			CycleBrush(1);
		}
		
		void OnSubtract()
		{
			CycleBrush(-1);
		}
		
		void OnFrameUpdate(float time)
		{
			// The time argument is ignored and Time.time is used instead. Resetting to
			// float.MaxValue makes the dispatch happen once per RefreshView.
			if (Time.time > _activateTime)
			{
				activateEditorInput.Dispatch(true);
				_activateTime = float.MaxValue;
			}
		}
		
		/// <summary>
		/// Wraps around both ends of the current category. With 4 types (maxIndex 3), index 3 plus
		/// 1 becomes 0, and index 0 minus 1 becomes 3.
		/// </summary>
		void CycleBrush(int dir)
		{
			BrushCategory cat = levelEditor.brushCategory;
			int maxIndex = cat.types.Length - 1;
			levelEditor.brushIndex += dir;
			if (levelEditor.brushIndex < 0)
			{
				levelEditor.brushIndex = maxIndex;
			}
			else if (levelEditor.brushIndex > maxIndex)
			{
				levelEditor.brushIndex = 0;
			}
			view.SetBrush(levelEditor.currentBrush.spriteId);
		}
		
		void OnSetBrush(int value)
		{
			BrushCategory cat = levelEditor.brushCategory;
			int maxIndex = cat.types.Length - 1;
			// Clamps instead of wrapping, so with 4 types a shortcut value of 9 selects index 3.
			levelEditor.brushIndex = Mathf.Clamp(value, 0, maxIndex);
		}
		
		void CycleCategory(int dir)
		{
			int maxIndex = levelEditor.brushCategories.Count - 1;
			// Clamps at both ends, so with 3 categories, stepping +1 from index 2 stays at 2. The
			// brush still resets to that category's startIndex.
			levelEditor.categoryIndex = Mathf.Clamp(levelEditor.categoryIndex + dir, 0, maxIndex);
			levelEditor.brushIndex = levelEditor.brushCategory.startIndex;
		}
		
		void OnSetCategory(int index)
		{
			// Pressing the key of the category that is already selected moves to the next brush in
			// it, wrapping at the end. Any other key switches category and starts at its
			// startIndex.
			if (index != levelEditor.categoryIndex)
			{
				int maxIndex = levelEditor.brushCategories.Count - 1;
				levelEditor.categoryIndex = Mathf.Clamp(index, 0, maxIndex);
				levelEditor.brushIndex = levelEditor.brushCategory.startIndex;
			}
			else
			{
				CycleBrush(1);
			}
		}
	}
}
