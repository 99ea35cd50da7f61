using Entitas;
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Moves an item to another cell after a wait (DelayMoveItemToSignal: the item, the target
	/// cell, the wait and duration, and whether the move queues behind the item's current one),
	/// as the refill drops items one after another once the dissolved items are gone. The board
	/// takes the change at once, as with MoveItemTo; the screen position starts to move after the
	/// delay.
	/// </summary>
	public class DelayMoveItemTo : Command
	{
		[Inject]
		public Entity item { get; set; }

		[Inject]
		public int targetIndex { get; set; }

		[Inject]
		public IMoveTime moveTime { get; set; }

		[Inject]
		public bool queue { get; set; }

		[Inject]
		public MoveItemToSignal moveItemTo { get; set; }

		public override void Execute()
		{
			if (item == null)
			{
				return;
			}
			float delay = moveTime != null ? Mathf.Max(0f, moveTime.delay) : 0f;
			float duration = moveTime != null ? moveTime.duration : 0f;

			MovePath before = item.GetComponent<MovePath>(CId.MovePath);
			bool queued = queue && before != null && before.lastStep != null;
			moveItemTo.Dispatch(item, targetIndex, duration, queue);

			MovePath movePath = item.GetComponent<MovePath>(CId.MovePath);
			if (movePath == null || delay <= 0f)
			{
				return;
			}
			if (queued)
			{
				// A wait where the last move ended, then the new move, both later by the delay.
				MoveStep added = movePath.lastStep;
				movePath.steps.RemoveAt(movePath.steps.Count - 1);
				MoveStep last = movePath.lastStep;
				movePath.AddStep(last.targetPosition, last.targetTime + delay, last.direction, true);
				movePath.AddStep(added.targetPosition, added.targetTime + delay, added.direction);
			}
			else
			{
				movePath.delay = delay;
				item.GetComponent<Moving>(CId.Moving).delay = delay;
			}
		}
	}
}
