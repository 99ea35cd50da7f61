using System.Collections.Generic;
using Entitas;
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Refills the board after the removed items are gone (HandleRefillingSignal, when the
	/// cleaning-up has finished). Droppables that stand on an exit field are collected first:
	/// they are scored and removed, and the board goes through scoring, dissolving and cleaning
	/// up again before it refills. Otherwise the spawn colours are adjusted (adaptive colour
	/// spawning) and the empty cells are filled, lowest first:
	/// - straight down: an empty cell takes the nearest item above it in its column that can move
	///   (Movable, not held by a cover that blocks), passing over empty cells; a portal exit takes
	///   what falls into its entrance;
	/// - from the top: where the column above the empty cell ends at the edge of the playing area,
	///   at a spawning field, or at an enter field, a new gem (RefillGem) falls in from above the
	///   column, one after another;
	/// - sideways: an empty cell that neither way reaches takes a movable item from the cell up to
	///   its left or right (north-west, north-east), and the cells that this leaves empty are
	///   filled again.
	/// The board takes each move at once; the items drop along their paths (MoveItemTo), the new
	/// gems a little after each other, and the phases adjust the refilled colours and then show
	/// the drops (AdjustRefilledColors, then RenderRefilling).
	/// </summary>
	public class HandleRefilling : Command
	{
		private const float SPAWN_DELAY = 0.05f;

		[Inject]
		public SpawnItemSignal spawnItem { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IConnections connections { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public RefillGemSignal refillGem { get; set; }

		[Inject]
		public DelayMoveItemToSignal delayMoveItemTo { get; set; }

		[Inject]
		public AdjustColorSpawningPercentagesSignal adjustColorSpawningPercentages { get; set; }

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

		[Inject]
		public DissolveItemSignal dissolveItem { get; set; }

		[Inject]
		public EnterScoringSignal enterScoring { get; set; }

		private readonly Dictionary<int, int> _spawnedAt = new Dictionary<int, int>();

		public override void Execute()
		{
			if (CollectDroppables())
			{
				enterScoring.Dispatch();
				return;
			}

			adjustColorSpawningPercentages.Dispatch();
			_spawnedAt.Clear();
			// Items only ever move down the screen, so this ends; the bound is a guard.
			for (int pass = 0; pass <= 2 * board.count; pass++)
			{
				bool changed = FillDown();
				if (!changed)
				{
					changed = FillSideways();
				}
				if (!changed)
				{
					break;
				}
			}
			spawnItem.Dispatch();
			phases.Enter(PhaseType.AdjustRefilledColors);
		}

		/// <summary>Droppables on an exit field leave the board and count for the objectives.</summary>
		private bool CollectDroppables()
		{
			bool collected = false;
			foreach (int index in board.allIndices)
			{
				Entity item = board.GetItemAt(LayerId.Items, index);
				Entity field = board.GetItemAt(LayerId.Fields, index);
				if (item == null || field == null || !item.HasComponent(CId.Droppable) || !field.HasComponent(CId.Exit)
					|| item.HasComponent(CId.ToBeRemoved))
				{
					continue;
				}
				PlaySound exitSound = item.GetComponent<PlaySound>(CId.PlaySoundAtDroppableExit);
				if (exitSound != null)
				{
					item.EnsureComponent<PlaySound>(CId.PlaySound).audioId = exitSound.audioId;
				}
				removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options { removeView = false, spawnItem = false });
				dissolveItem.Dispatch(item);
				collected = true;
			}
			return collected;
		}

		/// <summary>One pass bottom up: every empty cell takes the nearest item above it, or a new gem.</summary>
		private bool FillDown()
		{
			bool changed = false;
			foreach (int index in board.allIndicesByScreenPositionBottomLeftToTop)
			{
				if (!IsHole(index))
				{
					continue;
				}
				int top;
				int source = FindSource(index, out top);
				if (source >= 0)
				{
					Drop(source, index);
					changed = true;
				}
				else if (top >= 0)
				{
					Spawn(index, top);
					changed = true;
				}
			}
			return changed;
		}

		/// <summary>The first empty cell, lowest first, that takes an item from up left or up right.</summary>
		private bool FillSideways()
		{
			foreach (int index in board.allIndicesByScreenPositionBottomLeftToTop)
			{
				if (!IsHole(index))
				{
					continue;
				}
				foreach (int direction in new[] { BoardNeighbors.NORTH_WEST, BoardNeighbors.NORTH_EAST })
				{
					int source = board.GetNeighborIndex(index, direction);
					if (source >= 0 && CanFall(source))
					{
						Drop(source, index);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The nearest movable item above the cell, passing over empty cells; -1 when there is none.
		/// top is the highest empty cell of the way when the way ends where new gems come in, else -1.
		/// </summary>
		private int FindSource(int index, out int top)
		{
			top = -1;
			var visited = new HashSet<int> { index };
			int current = index;
			while (true)
			{
				if (IsEntry(current))
				{
					top = current;
					return -1;
				}
				int above = Above(current);
				if (above < 0 || !board.IsOnBoard(above) || IsSpawner(above))
				{
					top = current;
					return -1;
				}
				if (!visited.Add(above))
				{
					return -1;
				}
				if (IsHole(above))
				{
					current = above;
					continue;
				}
				return CanFall(above) ? above : -1;
			}
		}

		/// <summary>The cell an item comes from into this one: the portal entrance for a portal exit, else the cell to the north.</summary>
		private int Above(int index)
		{
			Entity cover = board.GetItemAt(LayerId.Covers, index);
			if (cover != null && cover.HasComponent(CId.PortalExit))
			{
				int entrance = connections.GetConnection(LayerId.Covers, index);
				if (entrance >= 0)
				{
					return entrance;
				}
			}
			return board.GetNeighborIndex(index, BoardNeighbors.NORTH);
		}

		private bool IsHole(int index)
		{
			if (!board.IsOnBoard(index))
			{
				return false;
			}
			Entity item = board.GetItemAt(LayerId.Items, index);
			return item != null && item.HasComponent(CId.Empty) && !IsHeld(index);
		}

		private bool CanFall(int index)
		{
			if (!board.IsOnBoard(index))
			{
				return false;
			}
			Entity item = board.GetItemAt(LayerId.Items, index);
			return item != null && item.HasComponent(CId.Movable) && !item.HasComponent(CId.ToBeRemoved) && !IsHeld(index);
		}

		/// <summary>A cover that blocks (a cage, a magnet) holds its cell: nothing falls into it or out of it.</summary>
		private bool IsHeld(int index)
		{
			Entity cover = board.GetItemAt(LayerId.Covers, index);
			return cover != null && cover.HasComponent(CId.Blocking);
		}

		private bool IsEntry(int index)
		{
			Entity field = board.GetItemAt(LayerId.Fields, index);
			return field != null && field.HasComponent(CId.Enter);
		}

		private bool IsSpawner(int index)
		{
			Entity field = board.GetItemAt(LayerId.Fields, index);
			return field != null && field.HasComponent(CId.Spawning);
		}

		/// <summary>The item at source falls into the empty cell; the empty item takes its place.</summary>
		private void Drop(int source, int target)
		{
			Entity item = board.GetItemAt(LayerId.Items, source);
			Entity empty = board.GetItemAt(LayerId.Items, target);
			board.SetItemAt(LayerId.Items, empty, source);
			float duration = settings.moveDuration * Mathf.Max(1f, Distance(source, target));
			delayMoveItemTo.Dispatch(item, target, new MoveTime { delay = 0f, duration = duration }, true);
		}

		/// <summary>A new gem in the empty cell, falling in from above the top of its column.</summary>
		private void Spawn(int index, int top)
		{
			int count;
			_spawnedAt.TryGetValue(top, out count);
			count++;
			_spawnedAt[top] = count;

			Entity item = board.GetItemAt(LayerId.Items, index);
			refillGem.Dispatch(item);

			// count rows above the top of the column.
			int x = board.GetGridX(top);
			ScreenPosition screenPosition = item.EnsureComponent<ScreenPosition>(CId.ScreenPosition);
			screenPosition.x = board.GetScreenX(x);
			screenPosition.y = board.GetScreenY(board.GetGridY(top) - count, x);

			float cells = count + Distance(top, index);
			var moveTime = new MoveTime
			{
				delay = (count - 1) * SPAWN_DELAY,
				duration = settings.moveDuration * Mathf.Max(1f, cells)
			};
			delayMoveItemTo.Dispatch(item, index, moveTime, false);
		}

		/// <summary>Distance of the cells in rows (screen distance over the height of a row).</summary>
		private float Distance(int from, int to)
		{
			float rowHeight = Mathf.Abs(board.GetScreenY(0f, 0f) - board.GetScreenY(1f, 0f));
			return rowHeight > 0f ? board.GetDistance(from, to) / rowHeight : 1f;
		}
	}
}
