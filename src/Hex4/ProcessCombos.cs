using System.Collections.Generic;
using Entitas;
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Sets off the combos that were found (ProcessCombosSignal): each combo is scored
	/// (ScoreComboSignal, and counted for the passive skills) and every cell of it is hit on all
	/// its layers, so that its gems dissolve and what lies under them takes a hit; the cells next
	/// to the combos are hit as neighbours (HitNeighborsSignal) and a wheel next to a combo takes
	/// its colour (HitWheelSignal). Combos that share cells make one group; a group of at least as
	/// many cells as the shortest special (the round's special lengths) leaves one special gem for
	/// its size (CreatingSuperGem, made when the board is cleaned up) at the
	/// cell of the group the player moved into, else at the middle of its longest combo; the
	/// group's other gems fly to that cell. A group with an
	/// item that prevents specials (PreventSuperGemCreation) leaves none. The combo count of the
	/// move goes to the companion (ComboSignal) and the match or cascade sound plays.
	/// </summary>
	public class ProcessCombos : Command
	{
		private static readonly AudioId[] CASCADE_SOUNDS =
		{
			AudioId.Match, AudioId.Cascade1, AudioId.Cascade2, AudioId.Cascade3, AudioId.Cascade4, AudioId.Cascade5
		};

		[Inject]
		public IList<Combo> combos { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ICurrentMove move { get; set; }

		[Inject]
		public IEntityCache entityCache { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

		[Inject]
		public ScoreComboSignal scoreCombo { get; set; }

		[Inject]
		public HitAllLayersSignal hitAllLayers { get; set; }

		[Inject]
		public HitNeighborsSignal hitNeighbors { get; set; }

		[Inject]
		public HitWheelSignal hitWheel { get; set; }

		[Inject]
		public ComboSignal comboSignal { get; set; }

		public override void Execute()
		{
			if (combos == null || combos.Count == 0)
			{
				return;
			}

			var cleared = new List<int>();
			for (int i = 0; i < combos.Count; i++)
			{
				Combo combo = combos[i];
				if (i == 0 && round.cascades == 0)
				{
					passiveSkillDataPerRound_Game.UpdateFirstCombo(combo);
				}
				else
				{
					passiveSkillDataPerRound_Game.UpdateCombo(combo);
				}
				scoreCombo.Dispatch(combo);
				HitWheels(combo);
				foreach (int index in combo.items)
				{
					if (!cleared.Contains(index))
					{
						cleared.Add(index);
					}
				}
			}

			foreach (List<Combo> group in Group(combos))
			{
				CreateSuperGem(group);
			}

			foreach (int index in cleared)
			{
				hitAllLayers.Dispatch(index, false);
			}
			hitNeighbors.Dispatch(cleared, false);

			comboSignal.Dispatch(round.cascades + 1);
			audioService.Play(CASCADE_SOUNDS[Mathf.Min(round.cascades, CASCADE_SOUNDS.Length - 1)], true);
		}

		/// <summary>Combos that share a cell, directly or through others, make one group.</summary>
		private static List<List<Combo>> Group(IList<Combo> all)
		{
			var groups = new List<List<Combo>>();
			var cellsOfGroup = new List<HashSet<int>>();
			foreach (Combo combo in all)
			{
				var cells = new HashSet<int>(combo.items);
				var members = new List<Combo> { combo };
				for (int g = groups.Count - 1; g >= 0; g--)
				{
					if (cellsOfGroup[g].Overlaps(cells))
					{
						cells.UnionWith(cellsOfGroup[g]);
						members.AddRange(groups[g]);
						groups.RemoveAt(g);
						cellsOfGroup.RemoveAt(g);
					}
				}
				groups.Add(members);
				cellsOfGroup.Add(cells);
			}
			return groups;
		}

		private void CreateSuperGem(List<Combo> group)
		{
			var cells = new List<int>();
			Combo longest = null;
			foreach (Combo combo in group)
			{
				if (longest == null || combo.items.Count > longest.items.Count)
				{
					longest = combo;
				}
				foreach (int index in combo.items)
				{
					if (!cells.Contains(index))
					{
						cells.Add(index);
					}
				}
			}
			if (cells.Count < round.specialMinLength)
			{
				return;
			}
			foreach (int index in cells)
			{
				Entity item = board.GetItemAt(LayerId.Items, index);
				if (item != null && item.HasComponent(CId.PreventSuperGemCreation))
				{
					return;
				}
			}

			int pivot = longest.items[longest.items.Count / 2];
			if (round.cascades == 0 && cells.Contains(move.target))
			{
				pivot = move.target;
			}
			else if (round.cascades == 0 && cells.Contains(move.origin))
			{
				pivot = move.origin;
			}

			Entity superGem = entityCache.CreateEntity();
			CreatingSuperGem creating = superGem.AddComponent<CreatingSuperGem>(CId.CreatingSuperGem);
			creating.count = cells.Count;
			creating.index = pivot;

			Vector2 target = board.GetScreenPos(pivot);
			foreach (int index in cells)
			{
				Entity item = board.GetItemAt(LayerId.Items, index);
				if (index == pivot || item == null)
				{
					continue;
				}
				ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				ItemEvents.Event merge = new ItemEvents.Event { id = ItemEventId.Merge };
				merge.options["targetPosition"] = target;
				itemEvents.events.Add(merge);
			}
		}

		/// <summary>A wheel next to the combo takes the combo's colour.</summary>
		private void HitWheels(Combo combo)
		{
			var wheels = new List<int>();
			foreach (int index in combo.items)
			{
				foreach (int neighbor in board.GetNeighborIndices(index))
				{
					Entity item = board.GetItemAt(LayerId.Items, neighbor);
					if (item != null && item.HasComponent(CId.Wheel) && !wheels.Contains(neighbor))
					{
						wheels.Add(neighbor);
					}
				}
			}
			if (wheels.Count > 0)
			{
				hitWheel.Dispatch(new HitWheelData
				{
					neighborIndices = wheels,
					comboIndices = new List<int>(combo.items),
					hitColor = combo.color
				});
			}
		}
	}
}
