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
	/// key Alpha(i + 1). A brush puts its codes into the level's layer at the tapped cell
	/// (ApplyBrush).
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

			Add(1, Field(SpriteId.EMPTY, ConfigFieldType.EMPTY), Field(SpriteId.FIELD + "1", ConfigFieldType.NORMAL),
				Field(SpriteId.SPAWNER, ConfigFieldType.SPAWNER), Field(SpriteId.EXIT_FIELD, ConfigFieldType.EXIT),
				Field(SpriteId.ENTER_FIELD_EDITOR, ConfigFieldType.ENTER), Field(SpriteId.CREATOR_FIELD + "1", ConfigFieldType.CREATOR, "1"),
				Field(SpriteId.MAGNET_BACKGROUND, ConfigFieldType.MAGNET_BACKGROUND));
			Add(0, Item(SpriteId.RANDOM_GEM, "*", Colors.NO_COLOR_CODE), Item(SpriteId.BLUE_GEM, "*", "0"), Item(SpriteId.GREEN_GEM, "*", "1"),
				Item(SpriteId.PINK_GEM, "*", "2"), Item(SpriteId.LIGHTBLUE_GEM, "*", "3"), Item(SpriteId.RED_GEM, "*", "4"),
				Item(SpriteId.YELLOW_GEM, "*", "5"));
			Add(0, Item(SpriteId.BULLET, "s"), Item(SpriteId.BOMB, "b"), Item(SpriteId.RAINBOW, "r"), Item(SpriteId.DOUBLE_BOMB, "B"),
				Item(SpriteId.RAIN_BOMB, "Y"), Item(SpriteId.RAIN_BULLET, "X"), Item(SpriteId.BULLET_BOMB, "Z"),
				Item(SpriteId.DOUBLE_RAINBOW, "R"), Item(SpriteId.BULLET_STAR, "S"));
			// Glue has no code of its own: the item factory saves it as a blocker (+).
			Add(0, Item(SpriteId.LAYERED_ITEM + "1", "=", null, "1"), Item(SpriteId.DIRT_ITEM + "1", "d", null, "1"),
				Item(SpriteId.VIRAL_ITEM, "V"), Item(SpriteId.VIRAL_FACTORY_ITEM, "W"), Item(SpriteId.GLUE, "+"),
				Item(SpriteId.BLOCKER, "+"), Item(SpriteId.STONE, "T"), Item(SpriteId.WINDOW, "-"), Item(SpriteId.BOSS, "$"));
			Add(0, Item(SpriteId.DROPPING_1_ITEM, "!"), Item(SpriteId.DROPPING_2_ITEM, "|"), Item(SpriteId.DROPPING_3_ITEM, ":"));
			Add(0, Cover(SpriteId.CAGED_COVER + "1", ConfigCoverType.CAGED, "1"), Cover(SpriteId.MAGNET_COVER, ConfigCoverType.MAGNET),
				Cover(SpriteId.PORTAL_ENTRANCE, ConfigCoverType.PORTAL_ENTRANCE), Cover(SpriteId.PORTAL_EXIT, ConfigCoverType.PORTAL_EXIT),
				Cover(SpriteId.SPAWN_CLIMBER_FIELD_EDITOR, ConfigCoverType.SPAWN_CLIMBER));
			Add(6, Item(SpriteId.CLIMBER_BLUE, "c", "0"), Item(SpriteId.CLIMBER_GREEN, "c", "1"), Item(SpriteId.CLIMBER_LIGHTBLUE, "c", "3"),
				Item(SpriteId.CLIMBER_PINK, "c", "2"), Item(SpriteId.CLIMBER_RED, "c", "4"), Item(SpriteId.CLIMBER_YELLOW, "c", "5"),
				Item(SpriteId.CLIMBER_RANDOM, "c", Colors.NO_COLOR_CODE));
			// A cannon's and a cannon gem's options are their direction; a wheel's hitpoints its
			// number of colours.
			Add(0, Item(SpriteId.CANNON_FIXED + "0", "C", null, null, "0"), Item(SpriteId.CANNON_ROTATING + "0", "C", null, null, "0"),
				Item(SpriteId.CANNON_GEM_ + "0", "g", Colors.NO_COLOR_CODE, null, "0"), Item(SpriteId.WHEEL, "w", null, "6"),
				Item(SpriteId.WHEEL_4GEM, "w", null, "4"), Item(SpriteId.WHEEL_5GEM, "w", null, "5"), Item(SpriteId.WHEEL_6GEM, "w", null, "6"));
			Add(6, Item(SpriteId.QUESTION_BLUE, "Q", "0"), Item(SpriteId.QUESTION_GREEN, "Q", "1"), Item(SpriteId.QUESTION_LIGHTBLUE, "Q", "3"),
				Item(SpriteId.QUESTION_PINK, "Q", "2"), Item(SpriteId.QUESTION_RED, "Q", "4"), Item(SpriteId.QUESTION_YELLOW, "Q", "5"),
				Item(SpriteId.QUESTION_RANDOM, "Q", Colors.NO_COLOR_CODE),
				new BrushData { spriteId = SpriteId.TUTORIAL_COVER, layerId = ConfigLayerId.TUTORIAL, type = ConfigTutorialType.COVER });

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
		private void Add(int startIndex, params BrushData[] types)
		{
			_brushCategories.Add(new BrushCategory
			{
				spriteId = types[startIndex].spriteId,
				types = types,
				startIndex = startIndex
			});
		}

		private static BrushData Field(string spriteId, string type, string hitpoints = null)
		{
			return new BrushData { spriteId = spriteId, layerId = ConfigLayerId.FIELDS, type = type, hitpoints = hitpoints };
		}

		private static BrushData Item(string spriteId, string type, string color = null, string hitpoints = null, string options = null)
		{
			return new BrushData { spriteId = spriteId, layerId = ConfigLayerId.ITEMS, type = type, color = color, hitpoints = hitpoints, options = options };
		}

		private static BrushData Cover(string spriteId, string type, string hitpoints = null)
		{
			return new BrushData { spriteId = spriteId, layerId = ConfigLayerId.COVERS, type = type, hitpoints = hitpoints };
		}
	}
}
