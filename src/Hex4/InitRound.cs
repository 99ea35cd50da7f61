using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Sets up the round from the level and the settings: moves, combo and special lengths, the
	/// colours that spawn (the level's colorSpawnPercentages, all colours alike when it gives
	/// none) and their order, the boss of the level, fresh round stats (keeping what the pre-start
	/// screens put there) and the references the passive skills work with.
	/// </summary>
	public class InitRound : Command
	{
		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public IGameConfig gameConfig { get; set; }

		[Inject]
		public IBoss boss { get; set; }

		[Inject]
		public IViralSpread viralSpread { get; set; }

		[Inject]
		public IObjectives objectives { get; set; }

		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public IPassiveSkillDataPerRound passiveSkillData { get; set; }

		[Inject]
		public UpdateGameUISignal updateGameUI { get; set; }

		public override void Execute()
		{
			round.maxMoves = level.maxMoves;
			round.moves = 0;
			round.cascades = 0;
			round.illegalMoves = 0;
			round.progress = 0f;
			round.showHint = true;
			round.createPossibleMove = true;
			round.lastActionType = LastActionType.Swap;
			round.pausedPhase = PhaseType.ReceivingInput;

			round.comboMinLength = settings.comboMinLength;
			round.AddSpecialLength(ItemTypeId.Bullet, settings.comboBulletLength);
			round.AddSpecialLength(ItemTypeId.Bomb, settings.comboBombLength);
			round.AddSpecialLength(ItemTypeId.Rainbow, settings.comboRainbowLength);

			InitColors();
			InitBoss();

			viralSpread.isSpreading = false;
			viralSpread.movesWithoutSpread = 0;

			ResetRoundStats();

			passiveSkillData._round = round;
			passiveSkillData._updateGameUi = updateGameUI;
			passiveSkillData._objective = objectives;
			passiveSkillData._boss = boss;
		}

		private void InitColors()
		{
			round.ClearExcludedColors();

			Dictionary<ColorId, int> percentages = BasePercentages(level, colors);
			round.colorSpawnPercentages = percentages;

			var order = new List<ColorId>();
			foreach (ColorId color in level.colorSpawningOrder)
			{
				if (percentages.ContainsKey(color) && !order.Contains(color))
				{
					order.Add(color);
				}
			}
			foreach (ColorId color in percentages.Keys)
			{
				if (!order.Contains(color))
				{
					order.Add(color);
				}
			}
			round.colorOrder = order;
		}

		/// <summary>
		/// The level's weights of the real colours, all colours alike when it gives none
		/// (AdjustColorSpawningPercentages starts from them too).
		/// </summary>
		internal static Dictionary<ColorId, int> BasePercentages(ILevel level, IColors colors)
		{
			var percentages = new Dictionary<ColorId, int>();
			foreach (KeyValuePair<ColorId, int> pair in level.colorSpawnPercentages)
			{
				if (pair.Key >= ColorId.Color0 && pair.Key < ColorId.None && pair.Value > 0)
				{
					percentages[pair.Key] = pair.Value;
				}
			}
			if (percentages.Count == 0)
			{
				foreach (ColorId color in colors.allColors)
				{
					percentages[color] = 1;
				}
			}
			return percentages;
		}

		/// <summary>
		/// The boss data of the level (game config "bosses"); the boss entity is found once the
		/// board is filled (InitAllBoardItems). A level that does not make the boss an objective
		/// still has it take its hitpoints to die.
		/// </summary>
		private void InitBoss()
		{
			boss.currentBoss = null;
			boss.currentBossData = level.hasBoss ? gameConfig.GetBoss(level.bossName) : null;
			boss.currentActionIndex = 0;
			boss.executedAction = false;
			boss.isStunned = false;

			if (boss.currentBossData != null && !level.typeWinningConditions.ContainsKey(ItemTypeId.Boss))
			{
				round.AddToWinningCondition(ItemTypeId.Boss, boss.currentBossData.hitpoints);
			}
		}

		private void ResetRoundStats()
		{
			int precharge = roundStats.companionPrecharge;
			int prechargeHelpers = roundStats.companionPrechargeHelpersAmount;
			int extraBoostBought = roundStats.extraBoostBought;
			IDictionary<string, int> itemsBought = roundStats.itemsBought;

			roundStats.Reset();

			roundStats.companionPrecharge = precharge;
			roundStats.companionPrechargeHelpersAmount = prechargeHelpers;
			roundStats.extraBoostBought = extraBoostBought;
			if (itemsBought != null)
			{
				roundStats.itemsBought = itemsBought;
			}
		}
	}
}
