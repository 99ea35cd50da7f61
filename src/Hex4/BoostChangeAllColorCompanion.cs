using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Alsanor.Hex4
{

	/// <summary>
	/// Recolours all normal items of up to two randomly chosen colours into one other randomly
	/// chosen colour found on the board.
	/// </summary>
	public class BoostChangeAllColorCompanion : strange.extensions.command.impl.Command
	{
		[Inject]
		public IBoard board
		{ get; set; }

		[Inject]
		public IItemFactory itemFactory
		{ get; set; }

		public override void Execute()
		{
			Dictionary<ColorId, List<Entitas.Entity>> dictColorEntities = new Dictionary<ColorId, List<Entitas.Entity>>();
			List<ColorId> colorIds = new List<ColorId>();
			List<int> c = new List<int> { CId.ItemColor, CId.ItemType };
			var itemsCandidates = board.FindItemListWithComponent(LayerId.Items, c);
			ItemColor itemColor = null;
			List<Entitas.Entity> lstEntities = null;
			foreach (Entitas.Entity entity in itemsCandidates)
			{
				var itemType = entity.GetComponent<ItemType>(CId.ItemType);
				// Only normal items are counted, so special items keep their colour.
				if (itemType.id == ItemTypeId.Normal)
				{
					itemColor = entity.GetComponent<ItemColor>(CId.ItemColor);
					if (colorIds.Contains(itemColor.id))
					{
						lstEntities = dictColorEntities[itemColor.id];
						lstEntities.Add(entity);
					}
					else
					{
						colorIds.Add(itemColor.id);
						lstEntities = new List<Entitas.Entity>();
						lstEntities.Add(entity);
						dictColorEntities[itemColor.id] = lstEntities;
					}
				}
			}

			//For normal Item order - No requirements 
			//If all the items are of only one color then no need to change the color of any item.
			if (colorIds.Count > 1)
			{
				//Pick the random color
				var changeToColor = UnityEngine.Random.Range(0, colorIds.Count);
				var changeColor = colorIds[changeToColor];
				colorIds.Remove(changeColor);

				lstEntities = null;
				Entitas.Entity entity2 = null;
				//Only Change two colors(randomly picked), forget about the third one
				for (int i = 0; i < colorIds.Count && i < 2; i++)
				{
					var changeFromColor = colorIds[i];
					lstEntities = dictColorEntities[changeFromColor];
					for (int n = 0; n < lstEntities.Count; n++)
					{
						entity2 = lstEntities[n];
						var positionComp = entity2.GetComponent<BoardPosition>(CId.BoardPosition);
						if (positionComp != null)
						{
							//Initialize Normal Gem with new color
							itemFactory.InitNormalGem(entity2, positionComp.index, changeColor);
						}
					}
				}

			}
		}
	}
}
