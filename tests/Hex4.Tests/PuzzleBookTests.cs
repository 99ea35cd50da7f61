using Alsanor.Hex4;
using Alsanor.Strange.Mediators;
using UnityEngine;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The collection: puzzle pieces won by rounds, as the puzzle book shows them.
    /// </summary>
    public class PuzzleBookTests : BoardRun
    {
        [Fact]
        public void AWonRoundGivesThePieceOfItsClearMissionAndTheBookShowsItAsNew()
        {
            var user = host.app.GetInstance<IUser>();
            StartLevel(0);
            for (int i = 0; i < 20 && !host.uiFlow.screenStack.Contains("WonBanner"); i++)
            {
                Move move = host.game.GetInstance<IHint>().suggestedMove.move;
                host.Drag(move.origin, move.target);
            }
            host.ContinueAfterWin();
            Assert.Contains("Victory", host.uiFlow.screenStack);
            Assert.False(user.IsGetPuzzlePic(111));

            // The victory screen reports the round to the puzzle missions; puzzle_mission.json's
            // mission 1001 gives piece 111 for clearing one of levels 1 to 12.
            host.app.GetInstance<PuzzleMissionDoneSignal>().Dispatch();
            Assert.True(user.IsGetPuzzlePic(111));
            Assert.True(user.HasPuzzleNew(111));

            // Back on the map (the game removed as the app leaves the level), the puzzle screen:
            // the first book's cover has the new mark and counts the piece among its 20.
            host.Event("Victory!Cancel");
            host.EndLevel();
            var puzzle = new GameObject("Puzzle").AddComponent<PuzzleView>();
            puzzle.viewId = host.uiFlow.screens["Puzzle"].prefabId;
            puzzle.baseNode = new GameObject("Base");
            var cover = new GameObject("Book1").AddComponent<PuzzleBookCover>();
            cover.bookIndex = 1;
            cover.normalNode = new GameObject("Normal");
            cover.emptyNode = new GameObject("Empty");
            cover.clearNode = new GameObject("Clear");
            cover.newNode = new GameObject("New");
            cover.newNode.SetActive(false);
            cover.goalLabel = new GameObject("Goal").AddComponent<UILabel>();
            puzzle.bookCovers = new[] { cover };
            host.app.GetInstance<MediateViewSignal>().Dispatch(puzzle);
            host.Event("!ShowPuzzle");

            int pieces = user.TotalPuzzlePicOfBook(1);
            Assert.InRange(pieces, 1, 19);
            Assert.True(cover.newNode.activeSelf);
            Assert.Equal(pieces * 100 / 20 + "%", cover.goalLabel.text);
        }
    }
}
