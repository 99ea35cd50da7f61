using Alsanor.Hex4;
using Hex4.Host;
using UnityEngine;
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
            // The scene's input mask, which the screens' buttons lock (the start's NGUI root has
            // none).
            new GameObject("Mask").AddComponent<NGUIMask>();
            var user = host.app.GetInstance<IUser>();
            var texts = host.app.GetInstance<ILocalizationService>();
            Commands.Seed(4);
            host.StartLevel(0);
            for (int i = 0; i < 20 && !host.uiFlow.screenStack.Contains("WonBanner"); i++)
            {
                Move move = host.game.GetInstance<IHint>().suggestedMove.move;
                host.Drag(move.origin, move.target);
            }
            host.ContinueAfterWin();
            Assert.Contains("Victory", host.uiFlow.screenStack);

            // The victory screen's reports (as VictoryMediator sends them, once a round) reach
            // the puzzle missions; puzzle_mission.json's mission 1001 gives piece 111 for clearing
            // one of levels 1 to 12.
            host.Victory();
            Assert.True(user.IsGetPuzzlePic(111));
            Assert.True(user.HasPuzzleNew(111));

            // Back on the map (the game removed as the app leaves the level), the puzzle screen:
            // the first book's cover has the new mark and counts the piece among its 20.
            host.Event("!Quit");
            host.EndLevel();
            host.Event("!ShowPuzzle");
            var puzzle = (PuzzleView)host.FindView("Puzzle");
            PuzzleBookCover cover = puzzle.bookCovers[0];
            int pieces = user.TotalPuzzlePicOfBook(1);
            Assert.InRange(pieces, 1, 19);
            Assert.True(cover.newNode.activeSelf);
            Assert.Equal(pieces * 100 / 20 + "%", cover.goalLabel.text);

            // The cover opens the book (its button hands the cover to OpenBook); past the
            // catalog, the first page's pieces show their missions' progress: 1001 done, 1002
            // (three clears) not yet.
            puzzle.OpenBook(cover);
            host.Frames(HeadlessHost.PressFrames);
            Assert.True(host.Press("PuzzleBook", "ShowNextPage"));
            PuzzlePic[] pics = puzzle.puzzleBook.puzzlePicsGroup;
            var missions = host.app.GetInstance<IPuzzleMissionConfigList>();
            Assert.Equal(texts.GetText("puzzle_mission_ui_progress_total", 1, missions.GetPuzzleMission(111).goalPara1), pics[0].progressLabel.text);
            Assert.Equal(texts.GetText("puzzle_mission_ui_progress_total", user.missionData.GetMissionData(1002), missions.GetPuzzleMission(112).goalPara1), pics[1].progressLabel.text);
            Assert.Equal(texts.GetText(missions.GetPuzzleMission(112).desc, missions.GetPuzzleMission(112).goalPara1), pics[1].goalLabel.text);
        }
    }
}
