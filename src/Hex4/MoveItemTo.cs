using Entitas;
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Moves an item to another cell (MoveItemToSignal: the item, the target cell, the duration
	/// in seconds and whether the move queues behind a move the item is making). The board takes
	/// the change at once: the item is put in the target cell of its layer (the cell it leaves is
	/// the caller's to fill) and its BoardPosition follows. Its screen position follows on the
	/// frames after, along a MovePath that MoveSystem plays, from where the item is to the target
	/// cell; a queued move is added at the end of the item's path. The Moving component records
	/// the move (start cell, target, duration) for the callers, which may set its delay and
	/// easing. A target outside the board only animates.
	/// </summary>
	public class MoveItemTo : Command
	{
		[Inject]
		public Entity item { get; set; }

		[Inject]
		public int targetIndex { get; set; }

		[Inject]
		public float duration { get; set; }

		[Inject]
		public bool queue { get; set; }

		[Inject]
		public IBoard board { get; set; }

		public override void Execute()
		{
			if (item == null)
			{
				return;
			}
			BoardPosition position = item.EnsureComponent<BoardPosition>(CId.BoardPosition);
			int startIndex = position.index;
			ScreenPosition screenPosition = item.EnsureComponent<ScreenPosition>(CId.ScreenPosition);
			Vector2 target = board.GetScreenPos(targetIndex);
			float time = Mathf.Max(0f, duration);

			MovePath movePath = item.GetComponent<MovePath>(CId.MovePath);
			if (queue && movePath != null && movePath.lastStep != null)
			{
				MoveStep last = movePath.lastStep;
				movePath.AddStep(target, last.targetTime + time, board.GetDirection(startIndex, targetIndex));
			}
			else
			{
				movePath = new MovePath();
				movePath.AddStep(new Vector2(screenPosition.x, screenPosition.y), 0f, BoardNeighbors.NONE);
				movePath.AddStep(target, time, board.GetDirection(startIndex, targetIndex));
				item.AddComponent(CId.MovePath, movePath);
			}

			Moving moving = item.EnsureComponent<Moving>(CId.Moving);
			moving.startX = board.GetGridX(startIndex);
			moving.startY = board.GetGridY(startIndex);
			moving.targetIndex = targetIndex;
			moving.duration = time;
			moving.elapsed = 0f;
			moving.delay = 0f;

			item.EnsureComponent(CId.UpdateScreenPosition);

			if (targetIndex >= 0 && targetIndex < board.count)
			{
				board.SetItemAt(position.layerId, item, targetIndex);
				position.index = targetIndex;
			}
		}
	}
}
