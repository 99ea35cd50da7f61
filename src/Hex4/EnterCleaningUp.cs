using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Enters the cleaning-up phase (EnterCleanUpSignal, after the dissolving): the removed items
	/// are recycled and the special gems of long combos (CreatingSuperGem, from ProcessCombos)
	/// take their cells. A special takes the place of the empty item that its combo left; the
	/// empty item is recycled with the rest. A cell that holds anything else by then keeps it,
	/// and that special is dropped.
	/// </summary>
	public class EnterCleaningUp : Command
	{
		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IEntityCache entityCache { get; set; }

		public override void Execute()
		{
			foreach (Entity superGem in entityCache.GetCollection(new[] { CId.CreatingSuperGem }).GetEntities())
			{
				CreatingSuperGem creating = superGem.GetComponent<CreatingSuperGem>(CId.CreatingSuperGem);
				Entity occupant = board.GetItemAt(LayerId.Items, creating.index);
				if (occupant == null || occupant.HasComponent(CId.ToBeRemoved))
				{
					continue;
				}
				if (occupant.HasComponent(CId.Empty))
				{
					occupant.EnsureComponent(CId.ToBeRemoved);
				}
				else
				{
					entityCache.DestroyEntity(superGem);
				}
			}
			phases.Enter(PhaseType.CleaningUp);
		}
	}
}
