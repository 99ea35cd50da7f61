/*
 * For each entity in the collection watched by the Triggered id, removes Triggered and adds a
 * fresh Activated component.
 */
using UnityEngine;
using Entitas;

namespace Alsanor.Hex4
{
	public class ActivateTriggeredSystem : Hex4System
	{
		public ActivateTriggeredSystem() : base()
		{}
		
		protected override int[] GetTypeIds()
		{
			return new int[]{ CId.Triggered };
		}
		
		protected override void Process(Entity item)
		{
			item.RemoveComponent( CId.Triggered );
			item.AddComponent<Activated>(CId.Activated);
		}
	}
}
