using System;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Reports the finished round to the puzzle missions (PuzzleMissionDoneSignal, from the
	/// victory screens and from a lost round's defeat screen), once per stage until
	/// MissionStageClean. Each puzzle mission of the round's level (minLevel to maxLevel, level
	/// numbers from 1; or of the mini levels listed in mini) whose piece the player does not have
	/// yet adds the round's amount to its progress, kept in user.missionData under the mission id
	/// as the plain number the puzzle page shows: a won round for "clear a level", the stars won
	/// for "get stars", the score and the skill uses of won and lost rounds. countType 1 keeps
	/// the best round instead of the total. When the progress reaches goalPara1 the piece is the
	/// player's: it is marked new (user.newPicId is the latest), tracked, and a page (2000 +
	/// pageId) or book (1000 + book) it completes gets a new mark and an award to claim on the
	/// puzzle screen. The new marks go to the player prefs and the user is saved locally.
	/// The missions keep their progress in user.missionData too, so the puzzle missions' ids
	/// (1001 and up in puzzle_mission.json) stand apart from theirs (mission_config.json).
	/// </summary>
	public class PuzzleMissionDone : Command
	{
		private const int TYPE_CLEAR_LEVEL = 1;
		private const int TYPE_GET_STARS = 2;
		private const int TYPE_SCORE = 3;
		private const int TYPE_USE_SKILL = 4;

		/// <summary>countType 1 shows the best round ("Best: {0}"); any other value a total.</summary>
		private const int COUNT_BEST = 1;

		private const int PICS_PER_PAGE = 4;
		private const int PAGE_MARK = 2000;
		private const int BOOK_MARK = 1000;

		/// <summary>
		/// MissionData keeps state * 1000 + progress.
		/// </summary>
		private const int STATE_FACTOR = 1000;

		/// <summary>
		/// The game's context whose stage was reported, so that a stage is reported once;
		/// MissionStageClean clears it.
		/// </summary>
		private static IHex4Context _reportedStage;

		[Inject]
		public IHex4Context stage { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IPuzzleMissionConfigList puzzleMissions { get; set; }

		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public ILevelList levelList { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public TrackPuzzleSignal trackPuzzle { get; set; }

		public static void CleanStage()
		{
			_reportedStage = null;
		}

		public override void Execute()
		{
			if (_reportedStage == stage)
			{
				return;
			}
			_reportedStage = stage;

			// Only a lost round's defeat screen reports a round that was not won.
			bool won = roundStats.result != RoundStats.Result.Lost;
			bool changed = false;
			foreach (IPuzzleMissionConfig mission in puzzleMissions.puzzleMissionConfigs)
			{
				if (mission.id == 0 || user.IsGetPuzzlePic(mission.picId) || !IsForThisRound(mission))
				{
					continue;
				}
				int amount = GetRoundAmount(mission.missionType, won);
				if (amount <= 0)
				{
					continue;
				}

				int progress = user.missionData.GetMissionData(mission.id);
				int next = mission.countType == COUNT_BEST
					? Math.Max(progress, amount)
					: Math.Min(progress + amount, Math.Max(mission.goalPara1, progress));
				if (next != progress)
				{
					SetProgress(user.missionData, mission.id, next);
					changed = true;
				}
				if (next >= mission.goalPara1)
				{
					GetPiece(mission.picId);
					changed = true;
				}
			}

			if (changed)
			{
				user.SavePlayerPrefs();
				saveUser.Dispatch(true);
			}
		}

		private bool IsForThisRound(IPuzzleMissionConfig mission)
		{
			if (mission.avatarOnly != 0)
			{
				AvatarData avatarData = user.avatarData;
				if (avatarData.GetAvatarType(avatarData.currentFightAvatarID) != avatarData.GetAvatarType(mission.avatarOnly))
				{
					return false;
				}
			}
			if (mission.mini.Count > 0)
			{
				return LevelType.GetLevelType(levelList.currentLevelIndex) == LevelType.TypeID.Mini
					&& mission.mini.Contains(user.miniLevelData.currentMiniID);
			}
			int level = levelList.currentLevelIndex + 1;
			return level >= mission.minLevel && (mission.maxLevel <= 0 || level <= mission.maxLevel);
		}

		private int GetRoundAmount(int missionType, bool won)
		{
			switch (missionType)
			{
				case TYPE_CLEAR_LEVEL:
					return won ? 1 : 0;
				case TYPE_GET_STARS:
					return won ? roundStats.stars : 0;
				case TYPE_SCORE:
					return roundStats.score;
				case TYPE_USE_SKILL:
					return roundStats.companionUsed;
				default:
					return 0;
			}
		}

		private void GetPiece(int picId)
		{
			user.AddPuzzlePic(picId);
			user.AddPuzzleNew(picId);
			user.newPicId = picId;
			trackPuzzle.Dispatch(new TrackPuzzle.TrackPuzzleData { picId = picId });

			// The piece was not the player's before, so a full page or book is full just now.
			int pageId = picId / 10;
			if (user.TotalPuzzlePicOfPage(pageId) == PICS_PER_PAGE)
			{
				user.AddPuzzleNew(PAGE_MARK + pageId);
				user.AddPuzzleAward(PAGE_MARK + pageId);
			}
			int book = picId / 100;
			if (HasWholeBook(book))
			{
				user.AddPuzzleNew(BOOK_MARK + book);
				user.AddPuzzleAward(BOOK_MARK + book);
			}
		}

		/// <summary>
		/// Whether the player has every piece that the puzzle missions give in the book.
		/// </summary>
		private bool HasWholeBook(int book)
		{
			foreach (IPuzzleMissionConfig mission in puzzleMissions.puzzleMissionConfigs)
			{
				if (mission.picId / 100 == book && !user.IsGetPuzzlePic(mission.picId))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Stores value as the mission's plain number. MissionData has no such setter, so it is
		/// written as its state part (value / 1000) and progress part (value % 1000).
		/// </summary>
		private static void SetProgress(MissionData missionData, int id, int value)
		{
			IMissionConfig part = new MissionConfig { id = id, goalPara1 = STATE_FACTOR - 1 };
			missionData.SetMissionState(id, MissionData.STATE_IN_PROGRESS);
			missionData.AddMissionProgress(part, value % STATE_FACTOR, true);
			missionData.SetMissionState(id, value / STATE_FACTOR);
		}
	}
}
