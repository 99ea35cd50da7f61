/*
 * Reports an item's pending objective progress. The type count grows by the registered amount, and
 * the colour is reported if the item has one. RegisterObjective is then removed, so the same
 * amount is not counted again.
 */
using Entitas;

namespace Alsanor.Hex4 {
	public class RegisterObjectivesSystem : Hex4System {

		[Inject] public IObjectives objectives { get; set; }

		protected override int[] GetTypeIds() {
			return new int[] {
				CId.RegisterObjective,
				CId.ItemType
			};
		}

		protected override void Process(Entity item) {
			RegisterObjective registerObjective = item.GetComponent<RegisterObjective>(CId.RegisterObjective);
			ItemType itemType = item.GetComponent<ItemType>(CId.ItemType);
			objectives.AddType(itemType.id, registerObjective.amount);
			if (item.HasComponent(CId.ItemColor)) {
				ItemColor itemColor = item.GetComponent<ItemColor>(CId.ItemColor);
				objectives.AddColor(itemColor.id);			
			}
			item.RemoveComponent(CId.RegisterObjective);
		}
	}
}
