using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Gives the board view a touch area on every cell of the playing area (AddTouchesSignal):
	/// one AddTouchColliderSignal a visible cell, at the cell's screen position, so that the
	/// player's taps and drags are known by cell.
	/// </summary>
	public class AddTouches : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public AddTouchColliderSignal addTouchCollider { get; set; }

		public override void Execute()
		{
			foreach (int index in board.allIndices)
			{
				if (board.IsInvisible(index))
				{
					continue;
				}
				Vector2 position = board.GetScreenPos(index);
				addTouchCollider.Dispatch(position.x, position.y, index);
			}
		}
	}
}
