using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The level editor's state: whether it is on (isEnabled: the app was started for editing,
	/// EditorLoader; isActive: the board takes edits now), the level chosen in the level list
	/// (selectedIndex, -1 for none) and the brush: a category of brushes (the board's layers and
	/// its kinds of items, each with its icons from SpriteId) and a brush within it. Choosing a
	/// category picks its start brush; brushIndex is kept inside the category. Category i has the
	/// key Alpha(i + 1).
	/// </summary>
	public class LevelEditor : ILevelEditor
	{
		private static readonly KeyCode[] CATEGORY_KEYS =
		{
			KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5,
			KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9
		};

		private readonly List<BrushCategory> _brushCategories = new List<BrushCategory>();
		private int _categoryIndex;
		private int _brushIndex;

		public LevelEditor()
		{
			isEnabled = EditorLoader.isActive;
			selectedIndex = -1;

			Add(1, SpriteId.EMPTY, SpriteId.FIELD + "1", SpriteId.SPAWNER, SpriteId.EXIT_FIELD,
				SpriteId.ENTER_FIELD_EDITOR, SpriteId.CREATOR_FIELD + "1", SpriteId.MAGNET_BACKGROUND);
			Add(0, SpriteId.RANDOM_GEM, SpriteId.BLUE_GEM, SpriteId.GREEN_GEM, SpriteId.PINK_GEM,
				SpriteId.LIGHTBLUE_GEM, SpriteId.RED_GEM, SpriteId.YELLOW_GEM);
			Add(0, SpriteId.BULLET, SpriteId.BOMB, SpriteId.RAINBOW, SpriteId.DOUBLE_BOMB, SpriteId.RAIN_BOMB,
				SpriteId.RAIN_BULLET, SpriteId.BULLET_BOMB, SpriteId.DOUBLE_RAINBOW, SpriteId.BULLET_STAR);
			Add(0, SpriteId.LAYERED_ITEM + "1", SpriteId.DIRT_ITEM + "1", SpriteId.VIRAL_ITEM,
				SpriteId.VIRAL_FACTORY_ITEM, SpriteId.GLUE, SpriteId.BLOCKER, SpriteId.STONE, SpriteId.WINDOW,
				SpriteId.BOSS);
			Add(0, SpriteId.DROPPING_1_ITEM, SpriteId.DROPPING_2_ITEM, SpriteId.DROPPING_3_ITEM);
			Add(0, SpriteId.CAGED_COVER + "1", SpriteId.MAGNET_COVER, SpriteId.PORTAL_ENTRANCE,
				SpriteId.PORTAL_EXIT, SpriteId.SPAWN_CLIMBER_FIELD_EDITOR);
			Add(6, SpriteId.CLIMBER_BLUE, SpriteId.CLIMBER_GREEN, SpriteId.CLIMBER_LIGHTBLUE,
				SpriteId.CLIMBER_PINK, SpriteId.CLIMBER_RED, SpriteId.CLIMBER_YELLOW, SpriteId.CLIMBER_RANDOM);
			Add(0, SpriteId.CANNON_FIXED + "0", SpriteId.CANNON_ROTATING + "0", SpriteId.CANNON_GEM_ + "0",
				SpriteId.WHEEL, SpriteId.WHEEL_4GEM, SpriteId.WHEEL_5GEM, SpriteId.WHEEL_6GEM);
			Add(6, SpriteId.QUESTION_BLUE, SpriteId.QUESTION_GREEN, SpriteId.QUESTION_LIGHTBLUE,
				SpriteId.QUESTION_PINK, SpriteId.QUESTION_RED, SpriteId.QUESTION_YELLOW, SpriteId.QUESTION_RANDOM,
				SpriteId.TUTORIAL_COVER);

			_brushIndex = brushCategory.startIndex;
		}

		public bool isEnabled { get; set; }

		public bool isActive { get; set; }

		public int categoryIndex
		{
			get { return _categoryIndex; }
			set
			{
				_categoryIndex = Mathf.Clamp(value, 0, _brushCategories.Count - 1);
				_brushIndex = Mathf.Clamp(_brushIndex, 0, brushCategory.types.Length - 1);
			}
		}

		public IList<BrushCategory> brushCategories
		{
			get { return _brushCategories; }
		}

		public BrushCategory brushCategory
		{
			get { return _brushCategories[_categoryIndex]; }
		}

		/// <summary>
		/// May be set past either end for a moment (the editor HUD wraps it around); currentBrush
		/// reads the nearest brush.
		/// </summary>
		public int brushIndex
		{
			get { return _brushIndex; }
			set { _brushIndex = value; }
		}

		public BrushData currentBrush
		{
			get
			{
				BrushData[] types = brushCategory.types;
				return types[Mathf.Clamp(_brushIndex, 0, types.Length - 1)];
			}
		}

		public int selectedIndex { get; set; }

		public IList<KeyCode> GetCategoryKeys()
		{
			var keys = new List<KeyCode>();
			for (int i = 0; i < _brushCategories.Count && i < CATEGORY_KEYS.Length; i++)
			{
				keys.Add(CATEGORY_KEYS[i]);
			}
			return keys;
		}

		/// <summary>A category whose icon is its start brush's.</summary>
		private void Add(int startIndex, params string[] spriteIds)
		{
			var types = new BrushData[spriteIds.Length];
			for (int i = 0; i < spriteIds.Length; i++)
			{
				types[i] = new BrushData { spriteId = spriteIds[i] };
			}
			_brushCategories.Add(new BrushCategory
			{
				spriteId = spriteIds[startIndex],
				types = types,
				startIndex = startIndex
			});
		}
	}
}
