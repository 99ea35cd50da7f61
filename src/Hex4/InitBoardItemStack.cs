using System.Collections.Generic;
using Entitas;
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Sets up the stack of entities of one cell from the level (InitBoardItemStackSignal: the
	/// cell, its entity of each layer, and whether the cell is part of the playing area): the
	/// field, the item (InitItem, with the level's colours, hitpoints and options), the cover and
	/// the tutorial layer, each from the level's "types" code at the cell. A code the factory
	/// does not know leaves a layer as nothing (a none item). A visible cell gets its touch area
	/// on the board view.
	/// </summary>
	public class InitBoardItemStack : Command
	{
		[Inject]
		public int index { get; set; }

		[Inject]
		public IDictionary<LayerId, Entity> stack { get; set; }

		[Inject]
		public bool isVisible { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public InitItemSignal initItem { get; set; }

		[Inject]
		public AddTouchColliderSignal addTouchCollider { get; set; }

		public override void Execute()
		{
			Entity entity;
			if (stack.TryGetValue(LayerId.Fields, out entity))
			{
				itemFactory.InitField(entity, Read(ConfigLayerId.FIELDS), index, true);
				EnsureInitialized(entity, LayerId.Fields);
			}
			if (stack.TryGetValue(LayerId.Items, out entity))
			{
				initItem.Dispatch(entity, Read(ConfigLayerId.ITEMS), index, new InitItemOptionsVO { initFromLevelData = true });
			}
			if (stack.TryGetValue(LayerId.Covers, out entity))
			{
				itemFactory.InitCover(entity, Read(ConfigLayerId.COVERS), index, true);
				EnsureInitialized(entity, LayerId.Covers);
			}
			if (stack.TryGetValue(LayerId.Tutorial, out entity))
			{
				itemFactory.InitTutorial(entity, Read(ConfigLayerId.TUTORIAL), index);
				EnsureInitialized(entity, LayerId.Tutorial);
			}

			if (isVisible)
			{
				Vector2 position = board.GetScreenPos(index);
				addTouchCollider.Dispatch(position.x, position.y, index);
			}
		}

		private string Read(string layerId)
		{
			int x = board.GetGridX(index);
			int y = board.GetGridY(index) + board.scrollOffset;
			return level.GetFromLayer(layerId, ConfigLayerId.TYPES, x, y);
		}

		/// <summary>The factory leaves an entity untouched for a code it does not know.</summary>
		private void EnsureInitialized(Entity entity, LayerId layerId)
		{
			if (!entity.HasComponent(CId.BoardPosition))
			{
				itemFactory.InitNoneItem(entity, index, layerId);
			}
		}
	}
}
