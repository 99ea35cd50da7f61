using Alsanor.Hex4;
using System.Linq;
using Entitas;

namespace Alsanor.Hex4
{
	// If there is bomb item with DelayMovesShooting component,
	// Will remove the component from that bomb after after donw one move,
	// If deltaMoves=0 after one move.
	// will add the necessary components when bomb explodes. [ automatic or manual explod ]
	internal class BoostPostSwapBombCompanion : strange.extensions.command.impl.Command
	{
		[Inject]
		public IBoard board
		{ get; set; }

		[Inject]
		public IItemFactory itemFactory
		{ get; set; }

		[Inject]
		public IBoost boost
		{ get; set; }

		public override void Execute()
		{
			// Nothing sends BoostPostSwapCompanionSignal: after a swap the companion's post-swap
			// command (PostSwapCompanionSignal) counts the delayed items down, and no boost places
			// one. When a counter reaches zero, the flags taken away at placement are put back.
			var automatableComponents = board.FindItemsWithComponent(LayerId.Items, CId.DelayMovesShooting);
			foreach (var entity in automatableComponents)
			{
				if (entity != null)
				{
					DelayMovesShooting delayMovesShootingComp = entity.GetComponent<DelayMovesShooting>(CId.DelayMovesShooting);
					// The counter never goes below zero.
					if (delayMovesShootingComp.deltaMoves > 0)
					{
						delayMovesShootingComp.deltaMoves -= 1;
					}

					if (delayMovesShootingComp.deltaMoves == 0)
					{
						entity.RemoveComponent(CId.DelayMovesShooting);
						entity.AddComponent(CId.Triggered);
						entity.AddComponent(CId.Swappable);
						entity.AddComponent(CId.AlwaysSwappable);
						entity.AddComponent(CId.Eatable);
						entity.AddComponent(CId.Activatable);
						entity.AddComponent(CId.AutoMerging);
						entity.AddComponent(CId.BulletShooting);
						entity.AddComponent(CId.Dissolvable);
						entity.AddComponent(CId.CollateralDelay);
					}
				}
			}
		}	
	}
}
