using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Lets the level's spawning set (its spawningSetName in the game config's "spawingSets") place
	/// items among the gems that the refill has just brought in (SpawnItemSignal; the new gems are
	/// Refilled until their colours are adjusted). For each new gem a roll of 0 to 99 picks the
	/// first item of the set whose running total of probabilities is above it, so a set of
	/// "Line Droid" 4, "Ring Droid" 2 and "Viral" 2 turns 4, 2 and 2 gems in a hundred into those
	/// items, and the rest stay gems. A cage goes over the gem as a cover; fish cans and dirt take
	/// the set's hitpoints; the others are made by their item code (InitItemSignal). The item keeps
	/// the fall that the refill gave the gem. A set without items (as "default") spawns nothing.
	/// </summary>
	public class SpawnItem : Command
	{
		private const int ROLL_RANGE = 100;

		private const string CAGE = "#";
		private const string FISH_CAN = "=";
		private const string DIRT = "d";

		private static readonly int[] MOVEMENT_IDS = { CId.ScreenPosition, CId.Moving, CId.MovePath };

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IGameConfig gameConfig { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IEntityCache entityCache { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public InitItemSignal initItem { get; set; }

		[Inject]
		public ResetItemSignal resetItem { get; set; }

		public override void Execute()
		{
			GameConfig.SpawingSet set = gameConfig.GetSpawiningSet(level.spawningSetName);
			if (set == null || set.items.Count == 0)
			{
				return;
			}
			var refilled = new List<Entity>(entityCache.GetCollection(new[] { CId.Refilled }).GetEntities());
			foreach (Entity item in refilled)
			{
				BoardPosition position = item.GetComponent<BoardPosition>(CId.BoardPosition);
				if (position == null || board.GetItemAt(LayerId.Items, position.index) != item || !IsPlainGem(item))
				{
					continue;
				}
				GameConfig.SpawingItem spawn = Roll(set);
				if (spawn != null)
				{
					Spawn(item, position.index, spawn);
				}
			}
		}

		private static GameConfig.SpawingItem Roll(GameConfig.SpawingSet set)
		{
			int roll = SeededRandom.NextInt(ROLL_RANGE);
			foreach (GameConfig.SpawingItem spawn in set.items)
			{
				if (roll < spawn.accumulatedProbability)
				{
					return spawn;
				}
			}
			return null;
		}

		private void Spawn(Entity item, int index, GameConfig.SpawingItem spawn)
		{
			int hitpoints = spawn.hitpoints > 0 ? spawn.hitpoints : 1;
			if (spawn.type == CAGE)
			{
				Entity cover = board.GetItemAt(LayerId.Covers, index);
				ItemType coverType = cover != null ? cover.GetComponent<ItemType>(CId.ItemType) : null;
				if (coverType != null && coverType.id == ItemTypeId.None)
				{
					itemFactory.InitCagedCover(cover, index, false, hitpoints);
				}
				return;
			}

			Dictionary<int, IComponent> movement = TakeMovement(item);
			switch (spawn.type)
			{
			case FISH_CAN:
				resetItem.Dispatch(item);
				itemFactory.InitLayeredItem(item, index, false, hitpoints);
				break;
			case DIRT:
				itemFactory.InitDirtGem(item, index, false, hitpoints);
				break;
			default:
				initItem.Dispatch(item, spawn.type, index, new InitItemOptionsVO { initFromLevelData = false });
				break;
			}
			PutBackMovement(item, movement);
		}

		private static bool IsPlainGem(Entity item)
		{
			ItemType type = item.GetComponent<ItemType>(CId.ItemType);
			return type != null && type.id == ItemTypeId.Normal && !item.HasComponent(CId.ToBeRemoved);
		}

		/// <summary>The fall of a refilled gem: where it starts and how it moves.</summary>
		private static Dictionary<int, IComponent> TakeMovement(Entity item)
		{
			var movement = new Dictionary<int, IComponent>();
			foreach (int id in MOVEMENT_IDS)
			{
				IComponent component = item.GetComponent<IComponent>(id);
				if (component != null)
				{
					movement[id] = component;
				}
			}
			return movement;
		}

		private static void PutBackMovement(Entity item, Dictionary<int, IComponent> movement)
		{
			foreach (KeyValuePair<int, IComponent> pair in movement)
			{
				item.AddComponent(pair.Key, pair.Value);
			}
		}
	}
}
