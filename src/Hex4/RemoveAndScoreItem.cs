using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Takes an item off the board to be scored and removed (RemoveAndScoreItemSignal). Its cell
	/// gets a fresh entity at once, so the board never holds a removed item and the refill finds
	/// an empty cell: an empty item in the items layer (or, with spawnItem, the item that a
	/// spawning item such as the question gem leaves behind), a plain field in the fields layer
	/// and a none item in the covers and tutorial layers. A creator field that goes opens the
	/// window under it. The removed entity keeps what the scoring phase reads: it is scored
	/// (ToBeScored, unless it has PreventScoring), counted for the objectives (RegisterObjective;
	/// one item unless the caller or the damage set the amount) and marked ToBeRemoved, which the
	/// cleaning-up phase recycles. Its view stays for the dissolve animation (DissolveItem)
	/// unless removeView is set, as when a skill puts another item in its place.
	/// An item that is no longer on the board is only marked again.
	/// </summary>
	public class RemoveAndScoreItem : Command
	{
		public class Options
		{
			/// <summary>The view goes at once, without a dissolve animation.</summary>
			public bool removeView;

			/// <summary>A spawning item (SpawnItem) leaves a new item in its cell instead of an empty one.</summary>
			public bool spawnItem;
		}

		private const string DEFAULT_SPAWN_TYPE = "*";

		[Inject]
		public Entity item { get; set; }

		[Inject]
		public Options options { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IEntityCache entityCache { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public InitItemSignal initItem { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IHint hint { get; set; }

		public override void Execute()
		{
			if (item == null)
			{
				return;
			}
			Options opts = options ?? new Options();

			BoardPosition position = item.GetComponent<BoardPosition>(CId.BoardPosition);
			LayerId layerId;
			if (position != null && FindLayer(position.index, out layerId))
			{
				bool spawn = opts.spawnItem && item.HasComponent(CId.SpawnItem);
				Replace(layerId, position.index, spawn);
				if (item.HasComponent(CId.Creator))
				{
					OpenWindow(position.index);
				}
			}

			if (!item.HasComponent(CId.PreventScoring))
			{
				item.EnsureComponent<ToBeScored>(CId.ToBeScored);
			}
			if (!item.HasComponent(CId.RegisterObjective))
			{
				item.AddComponent<RegisterObjective>(CId.RegisterObjective).amount = 1;
			}
			if (hint.hintedItems.Contains(item))
			{
				hint.hintedItems.Remove(item);
			}
			if (opts.removeView)
			{
				RemoveView(item);
			}
			item.EnsureComponent(CId.ToBeRemoved);
		}

		/// <summary>The layer of the cell that holds the item (a few items sit in another layer than their BoardPosition names).</summary>
		private bool FindLayer(int index, out LayerId layerId)
		{
			foreach (KeyValuePair<LayerId, Entity> pair in board.GetItemLayerMap(index))
			{
				if (pair.Value == item)
				{
					layerId = pair.Key;
					return true;
				}
			}
			layerId = LayerId.Items;
			return false;
		}

		/// <summary>Puts the fresh entity of the layer in the cell.</summary>
		private void Replace(LayerId layerId, int index, bool spawn)
		{
			Entity fresh = entityCache.CreateEntity();
			if (layerId == LayerId.Items)
			{
				if (spawn)
				{
					initItem.Dispatch(fresh, GetSpawnType(), index, new InitItemOptionsVO { initFromLevelData = false });
				}
				else
				{
					itemFactory.InitEmptyItem(fresh, index, LayerId.Items);
				}
			}
			else if (layerId == LayerId.Fields)
			{
				itemFactory.InitNormalField(fresh, index);
			}
			else
			{
				itemFactory.InitNoneItem(fresh, index, layerId);
			}
			board.SetItemAt(layerId, fresh, index);
		}

		/// <summary>The level's item spawn weights pick what a spawning item leaves; a normal gem without them.</summary>
		private string GetSpawnType()
		{
			if (level.itemSpawnPercentages != null && level.itemSpawnPercentages.Count > 0)
			{
				string type = round.GetRandomItem(level.itemSpawnPercentages);
				if (InitItem.IsKnownType(type))
				{
					return type;
				}
			}
			return DEFAULT_SPAWN_TYPE;
		}

		/// <summary>The window under a creator field becomes an empty cell that the refill fills.</summary>
		private void OpenWindow(int index)
		{
			Entity window = board.GetItemAt(LayerId.Items, index);
			if (window == null || !window.HasComponent(CId.Window))
			{
				return;
			}
			Entity empty = entityCache.CreateEntity();
			itemFactory.InitEmptyItem(empty, index, LayerId.Items);
			board.SetItemAt(LayerId.Items, empty, index);
			window.EnsureComponent(CId.ToBeRemoved);
		}

		private static void RemoveView(Entity entity)
		{
			ViewComponent viewComponent = entity.GetComponent<ViewComponent>(CId.ViewComponent);
			if (viewComponent != null && viewComponent.view != null)
			{
				viewComponent.view.Remove(0f);
			}
			entity.RemoveComponent(CId.ViewComponent);
			entity.RemoveComponent(CId.AddItemView);
			entity.RemoveComponent(CId.DelayedAddItemView);
		}
	}
}
