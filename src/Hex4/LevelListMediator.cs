/*
 * Keeps the editor's level list view in step with the ILevelList model. editor.selectedIndex is
 * the shared selection: a first click on a row moves the highlight to it, and a second click
 * starts that level. Delete, new, clone and move each change the model and then rebuild the whole
 * list through ShowList, which also clamps the selection and renumbers levels. A separate trigger
 * rewrites the item objectives of every level and then writes them to disk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public class LevelListMediator : ManagedMediator<ILevelListView> 
	{
		[Inject]
		public ILevelList levels 
		{
			get;
			set;
		}

		[Inject]
		public ILevelEditor editor 
		{
			get;
			set;
		}
		
		[Inject]
		public AddNewLevelSignal addNewLevel 
		{
			get;
			set;
		}
		
		[Inject]
		public CloneLevelSignal cloneLevel 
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
		public EditorModeChangedSignal levelEditorStart
		{
			get;
			set;
		}		
		
		protected override void WireUp()
		{
			view.onSelected += OnSelected;
			view.onDelete += OnDelete;
			view.onNew += OnNew;
			view.onClone += OnClone;
			view.onUp += OnUp;
			view.onDown += OnDown;
			view.onTriggerLevelAction += OnCustomTrigger;
			view.onGoTo += OnGoto;
		}
		
		protected override void TearDown()
		{
			view.onSelected -= OnSelected;
			view.onDelete -= OnDelete;
			view.onNew -= OnNew;
			view.onClone -= OnClone;
			view.onUp -= OnUp;
			view.onDown -= OnDown;
			view.onTriggerLevelAction -= OnCustomTrigger;
			view.onGoTo -= OnGoto;
		}
		
		public override void RefreshView()
		{
			ShowList();
		}
		
		void OnCustomTrigger()
		{
			IList<ILevel> theLevels = levels.levels;	
			foreach (ILevel level in theLevels )
			{
				// Four explicit objective updates are applied to each level, and the disk write
				// happens once after the loop.
				UpdateItemObjectiveSettings.UpdateExplicitObjective( level, ItemTypeId.Layered, "items", "=", false );
				UpdateItemObjectiveSettings.UpdateExplicitObjective( level, ItemTypeId.Caged, "covers" , "#", false );
				UpdateItemObjectiveSettings.UpdateExplicitObjective( level, ItemTypeId.Creator, "fields", "C", false );
				UpdateItemObjectiveSettings.UpdateExplicitObjective( level, ItemTypeId.BackgroundField, "fields", "X", true );
			}
			Log.Info(theLevels.Count +" Levels got Updated !" );
			writeLevelsToDisk.Dispatch();
		}
		
		void ShowList()
		{
			view.CleanUp();
			
			IList<ILevel> theLevels = levels.levels;
			
			// Keeps the selection inside the list. For example, with 5 levels a selectedIndex of 7
			// becomes 4, and an empty list gives -1, so nothing is highlighted.
			editor.selectedIndex = Math.Min(theLevels.Count -1, editor.selectedIndex);
			
			for (int i = 0, l = theLevels.Count; i < l; i++)
			{
				ILevel level = theLevels[i];
				// Levels numbered below 1000 are renumbered to their position plus 1. For example,
				// the third entry with levelNum 12 becomes 3, while an entry numbered 1005 keeps
				// its number.
				if ( level.levelNum <1000 )
				{
					level.levelNum = i+1;
				}
				view.AddItem(i, level.name, level.levelNum);
			}
			if (editor.selectedIndex >= 0)
			{
				view.SetSelectedItem(editor.selectedIndex, true);
			}
		}
		
		void OnSelected(int index)
		{
			if (index == editor.selectedIndex)
			{
				// start level
				ILevel level = levels.levels[index];
				// currentLevelIndex is derived from levelNum, not from the row position, so a
				// level numbered 1000 or higher maps to an index of 999 or more.
				levels.currentLevelIndex = level.levelNum-1;
				managedViewEvent.Dispatch("!StartLevel");
			}
			else
			{
				// select level
				if (editor.selectedIndex >= 0)
				{
					view.SetSelectedItem(editor.selectedIndex, false);
				}
				editor.selectedIndex = index;
				view.SetSelectedItem(editor.selectedIndex, true);
			}
		}
		
		void OnDelete()
		{
			// Does nothing when no level is selected. Otherwise the index stays as it is and
			// ShowList clamps it: deleting row 4 of 5 leaves 4 rows and a selection of 3.
			if (editor.selectedIndex < 0)
			{
				return;
			}
			levels.Delete(editor.selectedIndex);
			ShowList();
		}
		
		void OnNew()
		{			
			// Dispatches the slot just after the selection, or 0 when nothing is selected. The
			// selection itself does not change.
			addNewLevel.Dispatch(editor.selectedIndex+1);
			ShowList();
		}
		
		void OnClone()
		{	
			if (editor.selectedIndex < 0)
			{
				return;
			}
			cloneLevel.Dispatch(editor.selectedIndex);
			ShowList();
		}
		
		void OnUp()
		{
			MoveLevel(-1);
		}
		
		void OnDown()
		{
			MoveLevel(1);
		}

		void MoveLevel(int dir)
		{
			if (editor.selectedIndex < 0)
			{
				return;
			}
			// The selection follows the row to the index that MoveBy returns.
			editor.selectedIndex = levels.MoveBy(editor.selectedIndex, dir);
			ShowList();
		}
		
		void OnGoto(int level)
		{
			// Level numbers of 10 or less are ignored.
			if( level <= 10 )
			{
				return;
			}

			int newIndex = -1;
			for (int i = 0; i < levels.levels.Count; i++)
			{
				ILevel cLevel = levels.levels[i];

				// Looks the level up by its levelNum, not by its row position. A match is only
				// highlighted in the view, and editor.selectedIndex does not change.
				if( cLevel.levelNum == level )
				{
					newIndex = i;
					break;
				}
			}
			if (newIndex >= 0 && newIndex < levels.levels.Count)
			{
				view.SetSelectedItem(newIndex, true);
			}	
		}
		
		
	}
}
