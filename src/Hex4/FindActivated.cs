using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Fills the list with the items that are still to go off (FindActivatedSignal): the
	/// Triggered ones and the Activated ones whose effect has not run yet, that is the ones a
	/// system of the phase that handles the items still takes (a board position, the Activated
	/// mark and a shooting, exploding or colour component; a cannon also its Rotating). While
	/// there are any, the items are not all handled.
	/// </summary>
	public class FindActivated : Command
	{
		private static readonly int[] EFFECTS =
		{
			CId.BulletShooting, CId.BombShooting, CId.CrossShooting, CId.StarShooting, CId.CannonShooting,
			CId.ColorShooting, CId.ColorExploding, CId.ColorSolving, CId.ColorSweeping, CId.Exploding
		};

		[Inject]
		public IList<Entity> items { get; set; }

		[Inject]
		public IEntityCache entityCache { get; set; }

		public override void Execute()
		{
			if (items == null)
			{
				return;
			}
			foreach (Entity item in entityCache.GetCollection(new[] { CId.Triggered }).GetEntities())
			{
				Add(item);
			}
			foreach (Entity item in entityCache.GetCollection(new[] { CId.Activated, CId.BoardPosition }).GetEntities())
			{
				foreach (int effect in EFFECTS)
				{
					if (item.HasComponent(effect) && (effect != CId.CannonShooting || item.HasComponent(CId.Rotating)))
					{
						Add(item);
						break;
					}
				}
			}
		}

		private void Add(Entity item)
		{
			if (!items.Contains(item))
			{
				items.Add(item);
			}
		}
	}
}
