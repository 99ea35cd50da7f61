using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Turns one of the moves left after a win into a special (StartLastHurrahSignal, which the
	/// won banner sends, starts the last hurrah; LastHurrahHandleItemPlacingSignal places each
	/// next one): a random plain gem becomes a bullet or a bomb, the moves left go down by one
	/// (ILastHurrah.movesPlaced; the HUD plays a move out) and the board shows the new special
	/// for the settings' lastHurrahSpawnAnimationDuration (LastHurrahRenderItemPlacing), after
	/// which HandleLastHurrahPhase places the next one, or sets them all off once no move or no
	/// plain gem is left. The last hurrah starts only from the Winning phase and only once; from
	/// its start on, the score of what is set off counts lastHurrahScoreMultiplier times.
	/// </summary>
	public class LastHurrahHandleItemPlacing : Command
	{
		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public ILastHurrah lastHurrah { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public IScore score { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public PlayOutMovesSignal playOutMoves { get; set; }

		[Inject]
		public UpdateGameUISignal updateGameUI { get; set; }

		public override void Execute()
		{
			bool starting = phases.currentType == PhaseType.Winning && lastHurrah.nextPhase == PhaseType.None;
			bool placing = phases.currentType == PhaseType.LastHurrahRenderItemPlacing
				&& lastHurrah.nextPhase == PhaseType.LastHurrahRenderItemPlacing;
			if (!starting && !placing)
			{
				return;
			}

			int movesLeft = GetMovesLeft();
			if (starting)
			{
				Log.Info("LAST HURRAH [" + level.name + "] : " + movesLeft + " MOVES LEFT");
				score.SetMultiplier(settings.lastHurrahScoreMultiplier);
				audioService.Play(AudioId.LastHurrah, true);
			}

			int index = movesLeft > 0 ? PickPlainGem() : -1;
			if (index >= 0)
			{
				PlaceSpecial(index);
				lastHurrah.movesPlaced += 1;
				playOutMoves.Dispatch(movesLeft - 1);
				lastHurrah.nextPhase = movesLeft > 1 ? PhaseType.LastHurrahRenderItemPlacing : PhaseType.LastHurrahHandleItems;
			}
			else
			{
				// No move or no plain gem left: the moves that could not be placed are played out.
				lastHurrah.movesPlaced += movesLeft;
				lastHurrah.nextPhase = PhaseType.LastHurrahHandleItems;
			}
			updateGameUI.Dispatch();
			phases.Enter(PhaseType.LastHurrahRenderItemPlacing);
		}

		/// <summary>As the HUD counts them (UpdateMovesUI); none for a level without a move limit.</summary>
		private int GetMovesLeft()
		{
			if (round.maxMoves <= 0)
			{
				return 0;
			}
			return System.Math.Max(0, round.maxMoves - round.moves - lastHurrah.movesPlaced);
		}

		/// <summary>A random cell with a plain coloured gem that nothing holds in place, or -1.</summary>
		private int PickPlainGem()
		{
			var cells = new List<int>();
			foreach (int index in board.allIndices)
			{
				Entity item = board.GetItemAt(LayerId.Items, index);
				if (item == null
					|| !item.HasComponent(CId.ItemColor)
					|| !item.HasComponent(CId.Swappable)
					|| item.HasComponent(CId.Activatable)
					|| item.HasComponent(CId.Climbing)
					|| item.HasComponent(CId.ToBeRemoved))
				{
					continue;
				}
				Entity cover = board.GetItemAt(LayerId.Covers, index);
				if (cover != null && cover.HasComponent(CId.SwapBlocking))
				{
					continue;
				}
				cells.Add(index);
			}
			return cells.Count > 0 ? cells[SeededRandom.NextInt(cells.Count)] : -1;
		}

		private void PlaceSpecial(int index)
		{
			Entity item = board.GetItemAt(LayerId.Items, index);
			if (SeededRandom.NextInt(2) == 0)
			{
				itemFactory.InitBullet(item, index);
			}
			else
			{
				itemFactory.InitBomb(item, index);
			}
			board.SetItemAt(LayerId.Items, item, index);

			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			itemEvents.events.Add(new ItemEvents.Event { id = ItemEventId.LastHurrah });
			itemEvents.events.Add(new ItemEvents.Event { id = ItemEventId.Appear });

			// The board shows the new special before the next one comes.
			item.EnsureComponent<Delay>(CId.DelayFinishingPhase).delay = settings.lastHurrahSpawnAnimationDuration;
			audioService.Play(AudioId.LastHurrahSpawn, true);
		}
	}
}
