using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// One hit on one entity (HitItemSignal: the entity and whether the hit destroys it whatever
	/// its hitpoints). An armed special (ToActivateOnceOnHit) is set off instead: it is Activated,
	/// and one that dissolves after its activation (DissolveAfterActivation) takes a destroying
	/// hit too, which a bomb with charges left takes back when it re-arms (ExplodingSystem). Any
	/// other entity with hitpoints takes Damage, which ResolveDamageSystem turns into a lost
	/// hitpoint (all of them when destroying) in the phase that handles the items. An entity
	/// without hitpoints, or one already removed, is not hit.
	/// </summary>
	public class HitItem : Command
	{
		[Inject]
		public Entity item { get; set; }

		[Inject]
		public bool destroy { get; set; }

		public override void Execute()
		{
			if (item == null || item.HasComponent(CId.ToBeRemoved))
			{
				return;
			}

			if (item.HasComponent(CId.ToActivateOnceOnHit))
			{
				item.RemoveComponent(CId.ToActivateOnceOnHit);
				item.EnsureComponent<Activated>(CId.Activated);
				if (item.HasComponent(CId.DissolveAfterActivation) && item.HasComponent(CId.Hitpoints))
				{
					item.EnsureComponent<Damage>(CId.Damage).destroy = true;
				}
				return;
			}

			if (!item.HasComponent(CId.Hitpoints))
			{
				return;
			}
			Damage damage = item.EnsureComponent<Damage>(CId.Damage);
			damage.destroy |= destroy;
		}
	}
}
