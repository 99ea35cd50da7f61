/*
 * Pulls the swappable items that share the activated item's color toward the activated cell.
 * Execute reads that color, and MoveItems builds two lists. The sources are every swappable cell
 * of that color, in board order. The targets come from a breadth-first walk from the activated
 * cell over swappable Magnetic cells, topped up from further start cells when the walk falls
 * short. Cells found in both lists are dropped, and sources and targets are then paired by
 * position. Each target item is removed and scored, the source item animates into it, and an empty
 * item fills the vacated source.
 */
using System;
using System.Collections.Generic;
using Alsanor.Hex4;
using System.Linq;
using Entitas;

namespace Alsanor.Hex4
{
	public class BoostActivateMagnetoCompanion : BoostActivateCompanion
	{
		[Inject]
		public ISettings settings
		{
			get;
			set;
		}

		[Inject]
		public IEntityCache repo
		{
			get;
			set;
		}

		[Inject]
		public ICurrentMove currentMove
		{ get; set; }

		[Inject]
		public MoveItemToSignal moveItemTo
		{ get; set; }

		[Inject]
		public IItemFactory itemFactory
		{
			get;
			set;
		}

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem
		{
			get;
			set;
		}

		[Inject]
		public IItemHelper itemHelper
		{ get; set; }

		public override void Execute()
		{
			if (itemHelper.IsSwappable(activatedIndex))
			{
				var colorId = GetColorId(activatedIndex);
				// Items without an ItemColor component yield ColorId.None, so activating on them
				// does nothing.
				if (colorId != ColorId.None)
				{
					MoveItems(colorId);
					// Origin and target both point at the activated cell; they are set after the
					// moves are dispatched and before the RenderMagneto phase begins.
					currentMove.target = currentMove.origin = activatedIndex;
					ActivatedCompanion();
					phases.Enter(PhaseType.RenderMagneto);
				}
			}
		}

		private void MoveItems(ColorId colorId)
		{
			var magneticIndices = CollectMagneticIndices(colorId);
			var magneticCount = magneticIndices.Count;
			var usableIndices = new List<int>();

			// The first call always adds activatedIndex itself, which Execute already checked as
			// swappable. Since that cell also holds the color, it ends up in both lists and is
			// dropped from both later.
			FindUsableIndices(magneticCount, activatedIndex, usableIndices);

			// Prepare possible backup indices to fill count as needed
			if (usableIndices.Count < magneticCount)
			{
				// The extra start cells are capped at magneticCount rather than the shortfall.
				// Each later walk returns at once for a start already collected.
				var overflowNeighbors = GetOverflowNeighbors(magneticCount,
									activatedIndex, usableIndices);
				while (usableIndices.Count < magneticCount && overflowNeighbors.Count > 0)
				{
					FindUsableIndices(magneticCount, overflowNeighbors.Dequeue(), usableIndices);
				}
			}

			// Remove all unmovable items
			RemoveUsableMagnetics(usableIndices, magneticIndices);

			// Move all other items
			for (var i = 0; i < usableIndices.Count; i++)
			{
				// Example: five same-colored items and three target cells, one of them the
				// activated cell. After removal, four sources and two targets remain, so
				// magneticIndices[0] and [1] move and the other two sources stay put.
				MoveMagneticItem(magneticIndices[i], usableIndices[i]);
			}
		}

		private void RemoveUsableMagnetics(IList<int> usableIndices, IList<int> magneticIndices)
		{
			// Iterates backwards because matching entries are removed from usableIndices during
			// the loop. An index in both lists already holds a same-colored item, so it needs no
			// move.
			for (var i = usableIndices.Count - 1; i >= 0; i--)
			{
				var usableIndex = usableIndices[i];
				if (magneticIndices.Contains(usableIndex))
				{
					magneticIndices.Remove(usableIndex);
					usableIndices.Remove(usableIndex);
				}
			}
		}

		/// <summary>
		/// Breadth-first search over swappable magnetic neighbours that appends to usableIndices
		/// until it holds maxCount entries; a start index already in the list adds nothing.
		/// </summary>
		private void FindUsableIndices(int maxCount, int startIndex, IList<int> usableIndices)
		{
			if (usableIndices.Contains(startIndex))
			{
				return;
			}
			usableIndices.Add(startIndex);
			var queue = new Queue<int>();
			queue.Enqueue(startIndex);
			// Both this check and the inner break stop the walk at maxCount entries. The break
			// only leaves the foreach, and this condition then ends the loop.
			while (queue.Count > 0 && usableIndices.Count < maxCount)
			{
				var index = queue.Dequeue();
				var neighbors = board.GetNeighborIndices(index);
				foreach (var neighbor in neighbors)
				{
					if (itemHelper.IsSwappable(neighbor) && IsMagnetic(neighbor) && !(usableIndices.Contains(neighbor)))
					{
						usableIndices.Add(neighbor);
						if (usableIndices.Count == maxCount)
						{
							break;
						}
						queue.Enqueue(neighbor);
					}
				}
			}
		}

		private Queue<int> GetOverflowNeighbors(int amount, int startIndex, IList<int> usableIndices)
		{
			var queue = new Queue<int>();
			// radiusIndices is scanned list by list in order, and the method returns as soon as
			// amount candidates are queued, so later lists are not read.
			var radiusIndices = board.GetNeighborIndicesInRadius(startIndex, int.MaxValue);

			for (var i = 0; i < radiusIndices.Count; i++)
			{
				var indices = radiusIndices[i];
				for (var n = 0; n < indices.Count; n++)
				{
					var possibleIndex = indices[n];
					if (itemHelper.IsSwappable(possibleIndex) && IsMagnetic(possibleIndex) && !(usableIndices.Contains(possibleIndex)))
					{
						queue.Enqueue(possibleIndex);
						if (queue.Count >= amount)
						{
							return queue;
						}
					}
				}

			}

			return queue;
		}

		private void MoveMagneticItem(int magneticIndex, int neighborIndex)
		{
			var neighbor = board.GetItemAt(LayerId.Items, neighborIndex);
			// The item at the target cell is removed with its view and scored without spawning a
			// replacement, freeing the cell for the incoming item.
			removeAndScoreItem.Dispatch(neighbor,
										new RemoveAndScoreItem.Options { removeView = true, spawnItem = false });

			var magnetic = board.GetItemAt(LayerId.Items, magneticIndex);
			moveItemTo.Dispatch(magnetic, neighborIndex, settings.magnetoCompanionAnimationDuration, false);

			// A fresh empty item takes the source cell, so that index is not left pointing at the
			// moved entity.
			Entity emptyItem = repo.CreateEntity();
			itemFactory.InitEmptyItem(emptyItem, magneticIndex, LayerId.Items);
			board.SetItemAt(LayerId.Items, emptyItem, magneticIndex);
		}

		private IList<int> CollectMagneticIndices(ColorId colorId)
		{
			var indices = new List<int>();
			for (int i = 0; i < board.count; i++)
			{
				if (itemHelper.IsSwappable(i) && GetColorId(i) == colorId)
				{
					indices.Add(i);
				}
			}
			return indices;
		}

		private bool IsMagnetic(int index)
		{
			var item = board.GetItemAt(LayerId.Items, index);
			return item.HasComponent(CId.Magnetic);
		}

		private ColorId GetColorId(int index)
		{
			var item = board.GetItemAt(LayerId.Items, index);
			var color = item.GetComponent<ItemColor>(CId.ItemColor);
			return color == null ? ColorId.None : color.id;
		}
	}
}
