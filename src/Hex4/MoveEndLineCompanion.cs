/*
 * Extends the move-end handling: once the companion has no moves left, it looks for the first item
 * on the item layer that still carries DelayMovesShooting.
 */
using Entitas;

namespace Alsanor.Hex4
{
	class MoveEndLineCompanion : MoveEndCompanion
	{
		[Inject]
		public IRound round { get; set; }

		public override void Execute()
		{
			base.Execute();
			if (companion.remainingMoves == 0)
			{
				var searched = board.FindFirstItemWithComponent(LayerId.Items, CId.DelayMovesShooting);
				if (searched != null)
				{
				}
			}
		}
	}
}
