using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Gives a board without a move new ones (CreatePossibleMovesSignal: how many moves to make,
	/// and the number made, written back). A move is made by recolouring three plain gems: the
	/// gem that is to be swapped and two in a line from its neighbour, so that the swap lines up
	/// three of one colour, provided that the new colours make no combo by themselves. Each move is
	/// made at a different place, picked at random among those that fit. When no place fits, the
	/// colours of all plain gems are shuffled (as often as needed, up to a limit) until the board
	/// has a move and no combo, which counts as one move made. 0 made means that the board cannot
	/// get a move.
	/// </summary>
	public class CreatePossibleMoves : Command
	{
		private const int SHUFFLE_TRIES = 50;

		[Inject]
		public int movesToCreate { get; set; }

		[Inject]
		public ReturnValue<int> created { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public IItemHelper itemHelper { get; set; }

		[Inject]
		public IFindCombosHelper findCombosHelper { get; set; }

		[Inject]
		public IFindPossibleMovesHelper findPossibleMovesHelper { get; set; }

		public override void Execute()
		{
			int made = 0;
			var used = new HashSet<int>();
			for (int i = 0; i < movesToCreate; i++)
			{
				if (!CreateMove(used))
				{
					break;
				}
				made++;
			}
			if (made == 0 && Shuffle())
			{
				made = 1;
			}
			if (created != null)
			{
				created.value = made;
			}
		}

		private bool CreateMove(HashSet<int> used)
		{
			var candidates = new List<int[]>();
			foreach (int target in board.allIndices)
			{
				if (!IsPlain(target) || used.Contains(target))
				{
					continue;
				}
				foreach (int origin in board.GetNeighborIndices(target))
				{
					if (!IsPlain(origin) || used.Contains(origin))
					{
						continue;
					}
					for (int direction = 0; direction < BoardNeighbors.COUNT; direction++)
					{
						int first = board.GetNeighborIndex(target, direction);
						int second = first >= 0 ? board.GetNeighborIndex(first, direction) : -1;
						if (first < 0 || second < 0 || first == origin || second == origin
							|| !IsPlain(first) || !IsPlain(second) || used.Contains(first) || used.Contains(second))
						{
							continue;
						}
						candidates.Add(new[] { origin, target, first, second });
					}
				}
			}

			while (candidates.Count > 0)
			{
				int pick = SeededRandom.NextInt(candidates.Count);
				int[] cells = candidates[pick];
				candidates.RemoveAt(pick);
				if (TryColor(cells))
				{
					foreach (int cell in cells)
					{
						used.Add(cell);
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>The origin and the two line cells take a colour the target has not; kept when it makes no combo.</summary>
		private bool TryColor(int[] cells)
		{
			int origin = cells[0], target = cells[1], first = cells[2], second = cells[3];
			ColorId targetColor = GetColor(target);
			var previous = new[] { GetColor(origin), GetColor(first), GetColor(second) };
			foreach (ColorId color in ShuffledColors())
			{
				if (color == targetColor)
				{
					continue;
				}
				SetColor(origin, color);
				SetColor(first, color);
				SetColor(second, color);
				var combos = new List<Combo>();
				findCombosHelper.Execute(combos, new List<int> { origin, first, second }, true);
				if (combos.Count == 0 && SwapMakesCombo(origin, target))
				{
					Recolored(origin);
					Recolored(first);
					Recolored(second);
					return true;
				}
			}
			SetColor(origin, previous[0]);
			SetColor(first, previous[1]);
			SetColor(second, previous[2]);
			return false;
		}

		private bool SwapMakesCombo(int origin, int target)
		{
			var combos = new List<Combo>();
			board.SwapItems(LayerId.Items, origin, target);
			try
			{
				findCombosHelper.Execute(combos, new List<int> { target }, true);
			}
			finally
			{
				board.SwapItems(LayerId.Items, origin, target);
			}
			return combos.Count > 0;
		}

		/// <summary>Shuffles the plain gems' colours among them until the board has a move and no combo.</summary>
		private bool Shuffle()
		{
			var cells = new List<int>();
			var pool = new List<ColorId>();
			foreach (int index in board.allIndices)
			{
				if (IsPlain(index))
				{
					cells.Add(index);
					pool.Add(GetColor(index));
				}
			}
			if (cells.Count < 3)
			{
				return false;
			}
			var original = new List<ColorId>(pool);
			for (int attempt = 0; attempt < SHUFFLE_TRIES; attempt++)
			{
				for (int i = pool.Count - 1; i > 0; i--)
				{
					int j = SeededRandom.NextInt(i + 1);
					ColorId swap = pool[i];
					pool[i] = pool[j];
					pool[j] = swap;
				}
				for (int i = 0; i < cells.Count; i++)
				{
					SetColor(cells[i], pool[i]);
				}
				var combos = new List<Combo>();
				findCombosHelper.Execute(combos, board.allIndices, true);
				var moves = new List<PossibleMove>();
				findPossibleMovesHelper.Execute(moves, board.allIndices, true);
				if (combos.Count == 0 && moves.Count > 0)
				{
					foreach (int cell in cells)
					{
						Recolored(cell);
					}
					return true;
				}
			}
			for (int i = 0; i < cells.Count; i++)
			{
				SetColor(cells[i], original[i]);
			}
			return false;
		}

		private List<ColorId> ShuffledColors()
		{
			var result = new List<ColorId>();
			if (round.colorSpawnPercentages != null)
			{
				foreach (KeyValuePair<ColorId, int> pair in round.colorSpawnPercentages)
				{
					if (pair.Value > 0 && pair.Key >= ColorId.Color0 && pair.Key < ColorId.None)
					{
						result.Add(pair.Key);
					}
				}
			}
			if (result.Count == 0)
			{
				result.AddRange(colors.allColors);
			}
			for (int i = result.Count - 1; i > 0; i--)
			{
				int j = SeededRandom.NextInt(i + 1);
				ColorId swap = result[i];
				result[i] = result[j];
				result[j] = swap;
			}
			return result;
		}

		/// <summary>A normal gem of a real colour that can be swapped and whose colour no tutorial fixes.</summary>
		private bool IsPlain(int index)
		{
			if (!board.IsOnBoard(index) || !itemHelper.IsSwappable(index))
			{
				return false;
			}
			Entity item = board.GetItemAt(LayerId.Items, index);
			if (item == null || !item.HasComponent(CId.ItemColor) || item.HasComponent(CId.TutorialColor)
				|| item.HasComponent(CId.ToBeRemoved))
			{
				return false;
			}
			ItemType type = item.GetComponent<ItemType>(CId.ItemType);
			if (type == null || type.id != ItemTypeId.Normal)
			{
				return false;
			}
			ColorId color = item.GetComponent<ItemColor>(CId.ItemColor).id;
			return color >= ColorId.Color0 && color < ColorId.None;
		}

		private ColorId GetColor(int index)
		{
			return board.GetItemAt(LayerId.Items, index).GetComponent<ItemColor>(CId.ItemColor).id;
		}

		private void SetColor(int index, ColorId color)
		{
			board.GetItemAt(LayerId.Items, index).GetComponent<ItemColor>(CId.ItemColor).id = color;
		}

		/// <summary>The gem's sprite, saved colour and view follow its new colour.</summary>
		private void Recolored(int index)
		{
			Entity item = board.GetItemAt(LayerId.Items, index);
			ColorId color = item.GetComponent<ItemColor>(CId.ItemColor).id;
			BoardItemLayer layer = item.GetComponent<BoardItemLayer>(CId.BoardItemLayer);
			if (layer != null)
			{
				layer.spriteId = colors.GetSpriteId(color);
				item.EnsureComponent(CId.UpdateLayer);
			}
			Serialization serialization = item.GetComponent<Serialization>(CId.Serialization);
			if (serialization != null)
			{
				serialization.data["colors"] = colors.GetColorCode(color);
			}
			item.EnsureComponent(CId.UpdateViewColor);
		}
	}
}
