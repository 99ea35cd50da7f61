namespace Alsanor.Hex4
{
	/// <summary>
	/// Ends a won round once the last hurrah is over (HandleLastHurrahFinishedSignal): the score
	/// counts normally again, the passive skills add their bonus, the round's statistics take the
	/// final score and its stars (the level's star thresholds, at least one), the user keeps the
	/// level's best score and stars (a mini level's run goes to its mini data), the victory
	/// screen's numbers are set (IUIState.victoryView), the match ends as won (HandleMatchEnd,
	/// which saves the user) and the game shows the victory screen ("Game!Victory", or
	/// "Game!MiniVictory" for a mini level) in the Winning phase. Runs once a round.
	/// </summary>
	public class HandleLastHurrahFinished : HandleScreenFlow
	{
		[Inject]
		public ILastHurrah lastHurrah { get; set; }

		[Inject]
		public IScore score { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public ILevelList levelList { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public IPassiveSkillDataPerRound passiveSkillData { get; set; }

		[Inject]
		public UpdateRoundStatsSignal updateRoundStats { get; set; }

		[Inject]
		public UpdateGameUISignal updateGameUI { get; set; }

		[Inject]
		public HandleMatchEndSignal handleMatchEnd { get; set; }

		public override void Execute()
		{
			if (lastHurrah.nextPhase == PhaseType.Winning)
			{
				return;
			}
			lastHurrah.nextPhase = PhaseType.Winning;
			score.SetMultiplier(1f);

			// roundStats.score is still the score the goals were met with (end of the last move).
			int lastHurrahScore = score.amount - roundStats.score;
			int baseScore = score.amount;
			passiveSkillData.AddScore(score);
			int buffScore = score.amount - baseScore;

			updateRoundStats.Dispatch(true);
			int stars = roundStats.stars;
			int totalScore = score.amount;

			SaveResult(totalScore, stars);

			UIState.VictoryView victory = uiState.victoryView;
			victory.Reset();
			victory.baseScore = baseScore;
			victory.buffScore = buffScore;
			victory.happinessScore = buffScore;
			victory.happinessScoreUpRate = baseScore > 0 ? (float)buffScore / baseScore : 0f;
			victory.totalScore = totalScore;
			victory.totalStars = stars;

			Log.Info("WON ROUND [" + level.name + "] SCORE " + totalScore + " (LAST HURRAH " + lastHurrahScore
				+ ", BONUS " + buffScore + ") STARS " + stars);

			updateGameUI.Dispatch();
			handleMatchEnd.Dispatch(RoundStats.Result.Won);

			bool mini = LevelType.GetLevelType(levelList.currentLevelIndex) == LevelType.TypeID.Mini;
			SwitchToPhase(PhaseType.Winning, GAME_SCREEN_ID, mini ? "MiniVictory" : "Victory");
		}

		/// <summary>
		/// A story level keeps its best score and stars (a first win opens the next level, as
		/// SetScore pads the list); the world map shows the stars gained on its next visit. A mini
		/// level records the run and its best stars; an activity level keeps nothing.
		/// </summary>
		private void SaveResult(int totalScore, int stars)
		{
			int levelIndex = levelList.currentLevelIndex;
			switch (LevelType.GetLevelType(levelIndex))
			{
			case LevelType.TypeID.Normal:
				user.SetScore(levelIndex, totalScore);
				// New stars only when this win raised them.
				user.isStarsNew = false;
				if (user.SetStars(levelIndex, stars))
				{
					user.newLevelIndex = levelIndex + 1;
					user.newLevelStars = stars;
				}
				break;
			case LevelType.TypeID.Mini:
				user.miniLevelData.AddLevelScore(user.miniLevelData.currentMiniID, totalScore);
				user.miniLevelData.SetLevelStar(levelIndex, stars);
				break;
			}
		}
	}
}
