using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// A tap on a cell while the level editor takes input (ApplyBrushSignal, from HandleTapInput):
	/// the current brush's codes go into the level's layer at the cell (its type, and its colour,
	/// hitpoints and options where it has them; the empty field also empties the cell's item and
	/// cover, as a level writes a hole), and the cell's stack of entities is made anew
	/// from the level, as the board is built at the start (AddNewItemStackSignal), so that the
	/// board shows the edit.
	/// </summary>
	public class ApplyBrush : Command
	{
		[Inject]
		public int index { get; set; }

		[Inject]
		public ILevelEditor levelEditor { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IEntityCache entityCache { get; set; }

		[Inject]
		public AddNewItemStackSignal addNewItemStack { get; set; }

		public override void Execute()
		{
			if (index < 0 || index >= board.count)
			{
				return;
			}
			BrushData brush = levelEditor.currentBrush;
			int x = board.GetGridX(index);
			int y = board.GetGridY(index) + board.scrollOffset;
			level.SetToLayer(brush.layerId, ConfigLayerId.TYPES, x, y, brush.type);
			Set(brush.layerId, ConfigLayerId.COLORS, x, y, brush.color);
			Set(brush.layerId, ConfigLayerId.HITPOINTS, x, y, brush.hitpoints);
			Set(brush.layerId, ConfigLayerId.OPTIONS, x, y, brush.options);
			if (brush.layerId == ConfigLayerId.FIELDS && brush.type == ConfigFieldType.EMPTY)
			{
				// "-" in every matrix of both layers, as the shipped levels' holes have it.
				foreach (string layerId in new[] { ConfigLayerId.ITEMS, ConfigLayerId.COVERS })
				{
					foreach (string typeId in LevelDefault.Layers[layerId].Keys)
					{
						level.SetToLayer(layerId, typeId, x, y, ConfigFieldType.EMPTY);
					}
				}
			}

			foreach (Entity item in board.GetItemsAt(index))
			{
				entityCache.DestroyEntity(item);
			}
			addNewItemStack.Dispatch(index);
		}

		private void Set(string layerId, string typeId, int x, int y, string value)
		{
			if (value != null)
			{
				level.SetToLayer(layerId, typeId, x, y, value);
			}
		}
	}
}
