using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Debug buttons on the game screen that end the level at once: win, or lose as if out of
	/// moves. They do nothing until the game's win and loss signals are set.
	/// </summary>
	public class DebugConnectorView : MediatableView, IDebugConnectorView
	{
		public HandleWinSignal winSignal { get; set; }
		public HandleLossSignal lossSignal { get; set; }

		public void OnWin()
		{
			if (winSignal != null)
			{
				winSignal.Dispatch();
			}
		}

		public void OnLose()
		{
			if (lossSignal != null)
			{
				lossSignal.Dispatch(LossReasonId.OutOfMoves);
			}
		}
	}
}
