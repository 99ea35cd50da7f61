using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Carries out an armed viral spread once the move is over (HandleViralSpreadingSignal, from
	/// PrepareNextMove while IViralSpread.isSpreading): one viral item (or viral factory), picked at
	/// random among those that have a neighbour to infect, turns one of those neighbours, picked at
	/// random, into a viral item. A neighbour can be infected when its item is Infectable (a plain
	/// or question gem) and no cover holds it (a cage). The spread is disarmed first; then the
	/// board is shown (RenderResultingBoard), whose end sends PrepareNextMove on to its next step,
	/// whether or not there was anything to infect.
	/// </summary>
	public class HandleViralSpreading : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IViralSpread viralSpread { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		public override void Execute()
		{
			viralSpread.isSpreading = false;

			var sources = new List<int>();
			var targetsOfSource = new List<List<int>>();
			foreach (int index in board.FindItemIndicesWithComponent(LayerId.Items, CId.Viral))
			{
				Entity viral = board.GetItemAt(LayerId.Items, index);
				if (!board.IsOnBoard(index) || viral.HasComponent(CId.ToBeRemoved))
				{
					continue;
				}
				List<int> targets = FindInfectableNeighbors(index);
				if (targets.Count > 0)
				{
					sources.Add(index);
					targetsOfSource.Add(targets);
				}
			}

			if (sources.Count > 0)
			{
				int pick = SeededRandom.NextInt(sources.Count);
				List<int> candidates = targetsOfSource[pick];
				Spread(sources[pick], candidates[SeededRandom.NextInt(candidates.Count)]);
				viralSpread.movesWithoutSpread = 0;
			}
			phases.Enter(PhaseType.RenderResultingBoard);
		}

		private List<int> FindInfectableNeighbors(int index)
		{
			var targets = new List<int>();
			foreach (int neighbor in board.GetNeighborIndices(index))
			{
				if (neighbor < 0 || !board.IsOnBoard(neighbor))
				{
					continue;
				}
				Entity item = board.GetItemAt(LayerId.Items, neighbor);
				if (item == null || !item.HasComponent(CId.Infectable) || item.HasComponent(CId.ToBeRemoved))
				{
					continue;
				}
				Entity cover = board.GetItemAt(LayerId.Covers, neighbor);
				if (cover != null && (cover.HasComponent(CId.Blocking) || cover.HasComponent(CId.SwapBlocking)))
				{
					continue;
				}
				targets.Add(neighbor);
			}
			return targets;
		}

		/// <summary>The gem at target becomes a viral item that grows out of the source.</summary>
		private void Spread(int source, int target)
		{
			Entity viral = board.GetItemAt(LayerId.Items, source);
			AddEvent(viral, ItemEventId.Triggered);

			Entity infected = board.GetItemAt(LayerId.Items, target);
			itemFactory.InitViralItem(infected, target);
			ItemEvents.Event spawning = AddEvent(infected, ItemEventId.Spawning);
			spawning.options[EffectOptions.DIRECTION] = board.GetDirection(source, target);

			PlaySound sound = infected.EnsureComponent<PlaySound>(CId.PlaySound);
			sound.audioId = AudioId.GrowCheese;
		}

		private static ItemEvents.Event AddEvent(Entity item, ItemEventId id)
		{
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event itemEvent = new ItemEvents.Event { id = id };
			itemEvents.events.Add(itemEvent);
			return itemEvent;
		}
	}
}
