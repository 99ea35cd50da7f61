using System.Linq;
using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// A level on the real start, played through its screens as a player does: the level's own
    /// views made from their prefabs (the game's screen, its HUD, the companion, the tutorial and
    /// the character), their buttons pressed, to the victory, which reports the won level to the
    /// missions and the puzzle; won again; then the next level.
    /// </summary>
    public class RealGameTests : RealRun
    {
        private IBoard board
        {
            get { return host.game.GetInstance<IBoard>(); }
        }

        /// <summary>
        /// The row of a mission in the mission screen's list of missions (its name is the
        /// mission's text).
        /// </summary>
        private MissionItemView MissionRow(int id)
        {
            var missions = ((BottomAppHUDView)host.FindView("BottomAppHUD")).missionView;
            return missions.normalGrid.GetComponentsInChildren<MissionItemView>().Single(row => row.desc.text == texts.GetText("mission_name_" + id));
        }

        [Fact]
        public void LevelOneIsPlayedThroughItsHudTutorialAndCompanionToAVictoryThatCountsItOnceThenWonAgainAndTheNextLevelStartsAnew()
        {
            // A new player: past the home screen and the story, the map opens level 1.
            Start();
            StartLevelOneAsANewPlayer(3);
            Assert.Equal("level_1", host.game.GetInstance<ILevel>().name);

            Assert.Equal("Prefabs/Game/Game", ((GameContainerView)host.FindView("Game")).viewId);
            Assert.IsType<GameHUDView>(host.FindView("GameHUD"));
            Assert.Single(host.appRoot.GetComponentsInChildren<GameContextView>(true));
            Assert.Equal("3001", ((CharacterView)host.FindView("CharacterView")).avatarContainer.GetChild(0).name);

            // The tutorial: its first step waits for a touch, which moves it on without a move or
            // a selection; the second waits for the swap it asks for, not for a touch, and covers
            // every cell but (3,5) and (3,6); a touch ends the third.
            var tutorial = host.game.GetInstance<ITutorial>();
            var tutorialView = (TutorialUIView)host.FindView("TutorialUIView");
            var round = host.game.GetInstance<IRound>();
            Move elsewhere = host.game.GetInstance<IHint>().suggestedMove.move;
            FramesUntil(() => tutorial.GetCurrentStep() != null);
            Assert.Equal("tutorial_level1_step1", tutorial.GetCurrentStep().textKey);
            Assert.Equal(texts.GetText("tutorial_level1_step1"), tutorialView.textLabel.text);
            host.Tap(elsewhere.origin);
            Assert.Equal("tutorial_level1_step2", tutorial.GetCurrentStep().textKey);
            Assert.NotEqual(HandleTapInput.SELECTED, host.game.GetInstance<ICurrentMove>().target);
            host.Tap(elsewhere.origin);
            Assert.Equal("tutorial_level1_step2", tutorial.GetCurrentStep().textKey);
            host.Drag(elsewhere.origin, elsewhere.target);
            Assert.Equal(0, round.moves);
            host.Drag(board.GetIndex(3, 5), board.GetIndex(3, 6));
            Assert.Equal(1, round.moves);
            Assert.Equal("tutorial_level1_step3", tutorial.GetCurrentStep().textKey);
            host.Tap(board.GetIndex(0, 0));
            Assert.False(tutorial.isActive);
            Assert.False(tutorialView.panel.activeSelf);

            // The companion's button once it is charged, then its bubble's button fires the skill.
            var companion = host.game.GetInstance<ICompanion>();
            for (int i = 0; i < 10 && companion.state != CompanionState.Ready; i++)
            {
                PlayTheHint();
            }
            Assert.True(host.Press("CompanionView", "OnActivate"));
            Assert.Equal(CompanionState.Activated, companion.state);
            Assert.True(host.Press("CompanionView", "OnActivateCompanion"));
            FramesUntil(() => companion.state != CompanionState.Activated);
            Assert.Equal(1, host.game.GetInstance<IRoundStats>().companionUsed);

            // Won, nothing is counted until the victory screen shows (with the score ranking over
            // it; the won banner goes on by itself to the last hurrah and the victory) and reports
            // the level, once a round: to the missions, and to the puzzle missions
            // (puzzle_mission.json's mission 1001 gives piece 111 for clearing one of levels 1 to
            // 12). Then its next button.
            host.FramesUntilInput();
            PlayTheHints();
            Assert.Equal("Game|GameHUD|WonBanner", host.uiFlow.screenStack);
            Assert.Equal(0, user.missionData.GetMissionData(2));
            Assert.False(user.IsGetPuzzlePic(111));
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Victory|ScoreRank"), 3000);
            Assert.StartsWith("Game|GameHUD|Victory", host.uiFlow.screenStack);
            Assert.True(user.IsGetPuzzlePic(111));
            Assert.True(host.Press("Victory", "OnNext"));

            // Back on the map, past the screen of what level 1 opened (the gacha; no character
            // unlock, the starting one is owned), the mission screen on its tab of the missions
            // (mission_config.json): "clear level 1" waits to be claimed, "clear 3 levels" is at 1
            // of 3, "defeat a boss" (level 1 has none) at 0.
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|CommonView", host.uiFlow.screenStack);
            Assert.True(host.Press("CommonView", "OnConfirmClick"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
            Assert.True(host.Press("MissionView", "OnMission"));
            Assert.True(host.Press("MissionView", "OnShowNormalList"));
            Assert.True(MissionRow(1).getBt.activeSelf);
            Assert.Equal("1/3", MissionRow(2).goalLabel.text);
            Assert.Equal("0/1", MissionRow(3).goalLabel.text);

            // The puzzle screen: the first book's cover has the new mark and counts the piece
            // among its 20. The cover opens the book (its button hands the cover to OpenBook);
            // past the catalog, the first page's pieces show their missions' progress: 1001 done,
            // 1002 (three stars) at the stars of the round.
            host.Event("!ShowPuzzle");
            var puzzle = (PuzzleView)host.FindView("Puzzle");
            PuzzleBookCover cover = puzzle.bookCovers[0];
            int pieces = user.TotalPuzzlePicOfBook(1);
            Assert.InRange(pieces, 1, 19);
            Assert.True(cover.newNode.activeSelf);
            Assert.Equal(pieces * 100 / 20 + "%", cover.goalLabel.text);
            Assert.True(host.Press("Puzzle", "OpenBook", cover.name));
            Assert.True(host.Press("PuzzleBook", "ShowNextPage"));
            PuzzlePic[] pics = puzzle.puzzleBook.puzzlePicsGroup;
            var missions = host.app.GetInstance<IPuzzleMissionConfigList>();
            Assert.Equal(texts.GetText("puzzle_mission_ui_progress_total", 1, missions.GetPuzzleMission(111).goalPara1), pics[0].progressLabel.text);
            Assert.Equal(texts.GetText("puzzle_mission_ui_progress_total", user.GetStars(0), missions.GetPuzzleMission(112).goalPara1), pics[1].progressLabel.text);
            Assert.Equal(texts.GetText(missions.GetPuzzleMission(112).desc, missions.GetPuzzleMission(112).goalPara1), pics[1].goalLabel.text);

            // Level 1 again, in the same run, past the puzzle's close button: won, it goes from
            // the won banner to the victory again; its close button goes back to the map.
            Assert.True(host.Press("Puzzle", "CloseClicked"));
            host.StartLevel(0);
            PlayTheHints();
            Assert.Equal("Game|GameHUD|WonBanner", host.uiFlow.screenStack);
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Victory|ScoreRank"), 3000);
            Assert.True(host.Press("Victory", "OnClose"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);

            // The next level starts anew: the overlays of level 1 went with it.
            host.StartLevel(1);
            Assert.Equal("Game|GameHUD", host.uiFlow.screenStack);
            Assert.Equal("level_2", host.game.GetInstance<ILevel>().name);
            Assert.Single(host.uiRoot.GetComponentsInChildren<CompanionView>(true));
        }
    }
}
