using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The six gem colors. Each has a one-character code for the "colors" layer of a level ("0" to
	/// "5"; "-" is no color and "?" a random one), a sprite (SpriteId's gem names) and a tint.
	/// </summary>
	public class Colors : IColors
	{
		public const string NO_COLOR_CODE = "-";
		public const string RANDOM_COLOR_CODE = "?";

		private static readonly ColorId[] ALL = {
			ColorId.Color0, ColorId.Color1, ColorId.Color2, ColorId.Color3, ColorId.Color4, ColorId.Color5
		};

		private static readonly string[] SPRITES = {
			SpriteId.BLUE_GEM, SpriteId.GREEN_GEM, SpriteId.PINK_GEM,
			SpriteId.LIGHTBLUE_GEM, SpriteId.RED_GEM, SpriteId.YELLOW_GEM
		};

		private static readonly Color[] TINTS = {
			new Color(0.20f, 0.40f, 1.00f),
			new Color(0.30f, 0.80f, 0.25f),
			new Color(1.00f, 0.45f, 0.75f),
			new Color(0.45f, 0.85f, 1.00f),
			new Color(0.95f, 0.20f, 0.20f),
			new Color(1.00f, 0.85f, 0.15f)
		};

		private readonly IList<ColorId> _allColors = new List<ColorId>(ALL).AsReadOnly();

		public IList<ColorId> allColors
		{
			get { return _allColors; }
		}

		public string GetColorCode(ColorId id)
		{
			if (IsRealColor(id))
			{
				return ((int)id).ToString();
			}
			return id == ColorId.Random ? RANDOM_COLOR_CODE : NO_COLOR_CODE;
		}

		/// <summary>
		/// Any code that is no color code ("-", "", null, a type letter) gives None.
		/// </summary>
		public ColorId GetColorId(string colorCode)
		{
			if (colorCode == RANDOM_COLOR_CODE)
			{
				return ColorId.Random;
			}
			int index;
			if (colorCode != null && colorCode.Length == 1 && int.TryParse(colorCode, out index) && index >= 0 && index < ALL.Length)
			{
				return ALL[index];
			}
			return ColorId.None;
		}

		/// <summary>
		/// None and Random have the random gem sprite.
		/// </summary>
		public string GetSpriteId(ColorId id)
		{
			return IsRealColor(id) ? SPRITES[(int)id] : SpriteId.RANDOM_GEM;
		}

		public Color GetColor(ColorId id)
		{
			return IsRealColor(id) ? TINTS[(int)id] : Color.white;
		}

		/// <summary>
		/// All six colors in order, starting at startId and wrapping round: Color4 gives 4, 5, 0, 1,
		/// 2, 3. A start that is no real color starts at Color0.
		/// </summary>
		public IList<ColorId> GetColorIds(ColorId startId)
		{
			int start = IsRealColor(startId) ? (int)startId : 0;
			List<ColorId> result = new List<ColorId>(ALL.Length);
			for (int i = 0; i < ALL.Length; i++)
			{
				result.Add(ALL[(start + i) % ALL.Length]);
			}
			return result;
		}

		/// <summary>
		/// Drawn from the game's seeded generator, so a seeded round replays the same colors.
		/// </summary>
		public ColorId GetRandColor()
		{
			return ALL[SeededRandom.NextInt(ALL.Length)];
		}

		private static bool IsRealColor(ColorId id)
		{
			return id >= ColorId.Color0 && id < ColorId.None;
		}
	}
}
