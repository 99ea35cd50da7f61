using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Makes the entity a new gem of a spawn colour of the round in its cell (RefillGemSignal,
	/// for each item the refill brings onto the board), marked Refilled, so that the phase that
	/// adjusts the refilled colours colours it before it drops into place.
	/// </summary>
	public class RefillGem : Command
	{
		[Inject]
		public Entity item { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IColors colors { get; set; }

		public override void Execute()
		{
			if (item == null)
			{
				return;
			}
			BoardPosition position = item.GetComponent<BoardPosition>(CId.BoardPosition);
			if (position == null)
			{
				return;
			}
			ColorId color = round.GetRandomColor();
			if (color < ColorId.Color0 || color >= ColorId.None)
			{
				color = colors.GetRandColor();
			}
			itemFactory.InitNormalGem(item, position.index, color);
			item.AddComponent(CId.Refilled);
		}
	}
}
