/*
 * Turns a random selection of items on the item layer into cannon gems, each keeping its own
 * colour or, when it has none, taking a random one. The base Execute calls AddSpecial, which
 * ignores the activated cell and runs InitSpecial once over the whole selection.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class ActivateSkillCannonCompanion_R : SkillPlaceSpecialCompanion
	{
		[Inject]
		public IColors colors { get; set; }

		/// <summary>
		/// The activated index is not used; skillType is set only after InitSpecial has converted
		/// the selection.
		/// </summary>
		protected override void AddSpecial(int index)
		{
			InitSpecial(null, 0);
			skillType = CompanionTypeId.S_ActivateCannon_R;
		}

		protected override void InitSpecial(Entity item, int index)
		{
			var coloredItems = board.FindRandomItemWithComponent(LayerId.Items, 5);
			int numSpecialItems = 0;
			try
			{
				foreach (int rndIndex in coloredItems.Keys)
				{
					var targetItem = coloredItems[rndIndex];

					ItemColor itemColor = targetItem.GetComponent<ItemColor>(CId.ItemColor);
					ColorId colorId = ColorId.Color0;
					// An item without an ItemColor component gets a random colour from the
					// injected colour service.
					if (itemColor != null)
					{
						colorId = itemColor.id;
					}
					else
					{
						colorId = colors.GetRandColor();
					}

					itemFactory.InitCannonGem(targetItem, rndIndex, colorId, 7);
				}
			}
			catch (System.Exception)
			{

			}
		}
	}
}
