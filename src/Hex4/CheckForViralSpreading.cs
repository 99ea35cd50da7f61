using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Arms the viral spread for the coming move (CheckForViralSpreadingSignal, from PrepareNextMove
	/// just before the board takes input): while the board holds a viral item or a viral factory,
	/// the move is taken to spread. A hit on a viral item during the move disarms it
	/// (StopViralSpreadingSystem), and so does a companion or boost; an armed spread is carried
	/// out once the move is over (PrepareNextMove, HandleViralSpreadingSignal). A board without
	/// viral items never spreads.
	/// </summary>
	public class CheckForViralSpreading : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IViralSpread viralSpread { get; set; }

		public override void Execute()
		{
			viralSpread.isSpreading = HasViralItem();
			if (!viralSpread.isSpreading)
			{
				viralSpread.movesWithoutSpread = 0;
			}
		}

		private bool HasViralItem()
		{
			foreach (Entity item in board.FindItemsWithComponent(LayerId.Items, CId.Viral))
			{
				if (!item.HasComponent(CId.ToBeRemoved))
				{
					return true;
				}
			}
			return false;
		}
	}
}
