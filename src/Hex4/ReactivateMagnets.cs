using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Brings the magnets back between moves (RespawnMagnetsSignal, from PrepareNextMove, before
	/// anything else of the next move). A magnet cover holds the item under it: it blocks the swap
	/// and the fall. A hit turns it off for the rest of the move (DeactivateMagnetSystem: it stops
	/// blocking and the item under it is free); here every magnet that was turned off holds its
	/// cell again, whatever item is there now, with its hitpoint back, and tells its view.
	/// </summary>
	public class ReactivateMagnets : Command
	{
		[Inject]
		public IBoard board { get; set; }

		public override void Execute()
		{
			foreach (Entity magnet in board.FindItemsWithComponent(LayerId.Covers, CId.Magnet))
			{
				if (magnet.HasComponent(CId.Blocking) || magnet.HasComponent(CId.ToBeRemoved))
				{
					continue;
				}
				magnet.EnsureComponent(CId.Blocking);
				magnet.EnsureComponent(CId.SwapBlocking);
				Hitpoints hitpoints = magnet.EnsureComponent<Hitpoints>(CId.Hitpoints);
				if (hitpoints.amount < 1)
				{
					hitpoints.amount = 1;
				}

				ItemEvents itemEvents = magnet.EnsureComponent<ItemEvents>(CId.ItemEvents);
				itemEvents.events.Add(new ItemEvents.Event { id = ItemEventId.Spawning });
			}
		}
	}
}
