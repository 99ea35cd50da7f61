using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Colours the items whose colour the level left open (colour code "-" or "?", so the item
	/// came out with ColorId None or Random) from the round's spawn colours. A colour that would
	/// make a combo at the start is drawn again, and when the finished board offers no move the
	/// open items are drawn again as a whole. Colours the level or the tutorial gives are kept.
	/// </summary>
	public class InitRandomColors : Command
	{
		private const int TRIES_PER_ITEM = 20;
		private const int TRIES_PER_BOARD = 10;

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public IFindCombosHelper findCombosHelper { get; set; }

		[Inject]
		public IFindPossibleMovesHelper findPossibleMovesHelper { get; set; }

		public override void Execute()
		{
			List<int> open = FindOpenIndices();
			if (open.Count == 0)
			{
				return;
			}

			for (int attempt = 0; attempt < TRIES_PER_BOARD; attempt++)
			{
				foreach (int index in open)
				{
					SetColor(index, ColorId.None);
				}
				foreach (int index in open)
				{
					SetColor(index, PickColor(index));
				}
				if (HasPossibleMove())
				{
					break;
				}
			}
		}

		private List<int> FindOpenIndices()
		{
			var open = new List<int>();
			foreach (int index in board.allIndices)
			{
				Entity item = board.GetItemAt(LayerId.Items, index);
				if (item == null || !item.HasComponent(CId.ItemColor) || item.HasComponent(CId.TutorialColor))
				{
					continue;
				}
				ColorId color = item.GetComponent<ItemColor>(CId.ItemColor).id;
				if (color == ColorId.None || color == ColorId.Random)
				{
					open.Add(index);
				}
			}
			return open;
		}

		/// <summary>A spawn colour that makes no combo through the cell, if one comes up in a few draws.</summary>
		private ColorId PickColor(int index)
		{
			var combos = new List<Combo>();
			var cell = new List<int> { index };
			ColorId color = ColorId.None;
			for (int i = 0; i < TRIES_PER_ITEM; i++)
			{
				color = DrawColor();
				SetColor(index, color);
				combos.Clear();
				findCombosHelper.Execute(combos, cell, true);
				if (combos.Count == 0)
				{
					break;
				}
			}
			return color;
		}

		private ColorId DrawColor()
		{
			ColorId color = round.GetRandomColor();
			return color >= ColorId.Color0 && color < ColorId.None ? color : colors.GetRandColor();
		}

		private bool HasPossibleMove()
		{
			var moves = new List<PossibleMove>();
			findPossibleMovesHelper.Execute(moves, board.allIndices, true);
			return moves.Count > 0;
		}

		/// <summary>
		/// Sets the item's colour, and with a real colour also its gem sprite, its saved colour
		/// code and the view's colour.
		/// </summary>
		private void SetColor(int index, ColorId color)
		{
			Entity item = board.GetItemAt(LayerId.Items, index);
			ItemColor itemColor = item.GetComponent<ItemColor>(CId.ItemColor);
			ColorId previous = itemColor.id;
			itemColor.id = color;
			if (color == ColorId.None || color == previous)
			{
				return;
			}

			BoardItemLayer layer = item.GetComponent<BoardItemLayer>(CId.BoardItemLayer);
			if (layer != null && IsGemSprite(layer.spriteId))
			{
				layer.spriteId = colors.GetSpriteId(color);
				item.EnsureComponent(CId.UpdateLayer);
			}
			Serialization serialization = item.GetComponent<Serialization>(CId.Serialization);
			if (serialization != null && serialization.data.ContainsKey("colors"))
			{
				serialization.data["colors"] = colors.GetColorCode(color);
			}
			item.EnsureComponent(CId.UpdateViewColor);
		}

		/// <summary>A gem's colour sprite (or the open colour's), which follows the item's colour.</summary>
		private bool IsGemSprite(string spriteId)
		{
			if (spriteId == null)
			{
				return false;
			}
			if (spriteId == colors.GetSpriteId(ColorId.None))
			{
				return true;
			}
			foreach (ColorId color in colors.allColors)
			{
				if (spriteId == colors.GetSpriteId(color))
				{
					return true;
				}
			}
			return false;
		}
	}
}
