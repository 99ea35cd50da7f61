using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The collection: puzzle pieces won by rounds, as the puzzle screen shows them.
    /// </summary>
    public class PuzzleBookTests : RealRun
    {
        [Fact]
        public void AWonRoundGivesThePieceOfItsClearMissionAndThePuzzleScreenShowsItAsNewWithTheMissionsProgress()
        {
            Start();
            var user = host.app.GetInstance<IUser>();
            var texts = host.app.GetInstance<ILocalizationService>();
            StartLevelOneAsANewPlayer(4);
            PlayTheHints();
            Assert.Equal("Game|GameHUD|WonBanner", host.uiFlow.screenStack);
            Assert.False(user.IsGetPuzzlePic(111));

            // The victory screen's report of the round (once a round) reaches the puzzle
            // missions: puzzle_mission.json's mission 1001 gives piece 111 for clearing one of
            // levels 1 to 12. Its next button goes back to the map, past the screen of what level 1
            // opened.
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Victory|ScoreRank"), 1000);
            Assert.True(user.IsGetPuzzlePic(111));
            Assert.True(host.Press("Victory", "OnNext"));
            host.Press("CommonView", "OnConfirmClick");
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);

            // The puzzle screen: the first book's cover has the new mark and counts the piece
            // among its 20.
            host.Event("!ShowPuzzle");
            var puzzle = (PuzzleView)host.FindView("Puzzle");
            PuzzleBookCover cover = puzzle.bookCovers[0];
            int pieces = user.TotalPuzzlePicOfBook(1);
            Assert.InRange(pieces, 1, 19);
            Assert.True(cover.newNode.activeSelf);
            Assert.Equal(pieces * 100 / 20 + "%", cover.goalLabel.text);

            // The cover opens the book (its button hands the cover to OpenBook); past the
            // catalog, the first page's pieces show their missions' progress: 1001 done, 1002
            // (three stars) at the stars of the round.
            Assert.True(host.Press("Puzzle", "OpenBook", cover.name));
            Assert.True(host.Press("PuzzleBook", "ShowNextPage"));
            PuzzlePic[] pics = puzzle.puzzleBook.puzzlePicsGroup;
            var missions = host.app.GetInstance<IPuzzleMissionConfigList>();
            Assert.Equal(texts.GetText("puzzle_mission_ui_progress_total", 1, missions.GetPuzzleMission(111).goalPara1), pics[0].progressLabel.text);
            Assert.Equal(texts.GetText("puzzle_mission_ui_progress_total", user.GetStars(0), missions.GetPuzzleMission(112).goalPara1), pics[1].progressLabel.text);
            Assert.Equal(texts.GetText(missions.GetPuzzleMission(112).desc, missions.GetPuzzleMission(112).goalPara1), pics[1].goalLabel.text);
        }
    }
}
