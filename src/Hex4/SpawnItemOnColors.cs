using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Turns the gems of one colour into specials that go off at once (SpawnItemOnColorsSignal: the
	/// colour, the item code of the special, the list that gets the cells, and the cell the effect
	/// comes from), as the rainbow bullet ("s", line droids) and the rainbow bomb ("b", ring droids)
	/// do. A colour that is no real one (a rainbow special swapped with another special, or set off
	/// by a hit) becomes the colour with the most gems on the board; the chosen colour is written
	/// back. Every plain gem of that colour that no cover holds, other than the origin cell, becomes
	/// the special (InitItemSignal) and is Activated from the origin, so that a line droid fires
	/// along the line from the origin through its cell; a lightning bolt runs from the origin to each
	/// of them, and they go off when it arrives (ShowLightningBoltEffectSignal).
	/// </summary>
	public class SpawnItemOnColors : Command
	{
		[Inject]
		public ReturnValue<ColorId> color { get; set; }

		[Inject]
		public string type { get; set; }

		[Inject]
		public List<int> indices { get; set; }

		[Inject]
		public int origin { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public InitItemSignal initItem { get; set; }

		[Inject]
		public FindSolvableColorsSignal findSolvableColors { get; set; }

		[Inject]
		public ShowLightningBoltEffectSignal showLightningBoltEffect { get; set; }

		public override void Execute()
		{
			if (color == null || string.IsNullOrEmpty(type))
			{
				return;
			}
			var solvable = new Dictionary<ColorId, IList<int>>();
			findSolvableColors.Dispatch(solvable, true);
			SolveColors.ResolveColor(color, solvable);

			IList<int> cells;
			if (!solvable.TryGetValue(color.value, out cells))
			{
				return;
			}
			var spawned = new List<int>();
			foreach (int index in cells)
			{
				if (index == origin || !IsPlainGem(index))
				{
					continue;
				}
				Entity item = board.GetItemAt(LayerId.Items, index);
				initItem.Dispatch(item, type, index, new InitItemOptionsVO { initFromLevelData = false });
				Activated activated = item.EnsureComponent<Activated>(CId.Activated);
				activated.fromIndex = origin;
				activated.color = color.value;
				spawned.Add(index);
				if (indices != null && !indices.Contains(index))
				{
					indices.Add(index);
				}
			}

			Entity source = board.IsOnBoard(origin) ? board.GetItemAt(LayerId.Items, origin) : null;
			if (source != null && spawned.Count > 0)
			{
				showLightningBoltEffect.Dispatch(ItemEventId.ElectricBolt, source, spawned, color.value);
			}
		}

		private bool IsPlainGem(int index)
		{
			Entity item = board.GetItemAt(LayerId.Items, index);
			ItemType itemType = item != null ? item.GetComponent<ItemType>(CId.ItemType) : null;
			return itemType != null && itemType.id == ItemTypeId.Normal;
		}
	}
}
