using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The pause screen of the game's HUD (resumed, and quit through the surrender), on the real
    /// start.
    /// </summary>
    public class PauseAndGiveUpTests : RealLevelRun
    {
        [Fact]
        public void WhilePausedTheBoardTakesNoMoveResumeGivesItBackUnchangedAndASecondPauseQuitsThroughTheSurrender()
        {
            StartLevel(1);
            var colors = Colors();
            Move move = host.game.GetInstance<IHint>().suggestedMove.move;

            Assert.True(host.Press("GameHUD", "OnPause"));
            Assert.Equal("Game|GameHUD|Pause", host.uiFlow.screenStack);
            Assert.Equal(PhaseType.Pausing, host.phase);
            // The player's finger on the board under the pause screen.
            var board = (BoardView)host.FindView("BoardView");
            board.OnTouchDown(move.origin);
            board.OnTouchUp(move.target);
            host.Frames(30);

            Assert.True(host.Press("Pause", "OnResume"));
            FramesUntil(() => host.phase == PhaseType.ReceivingInput);
            Assert.Equal("Game|GameHUD", host.uiFlow.screenStack);
            Assert.Equal(colors, Colors());
            Assert.Equal(0, round.moves);

            host.Drag(move.origin, move.target);
            Assert.Equal(1, round.moves);

            // Paused again in the same round, the quit goes to the surrender, then the defeat.
            Assert.True(host.Press("GameHUD", "OnPause"));
            Assert.True(host.Press("Pause", "OnQuit"));
            Assert.Equal("Game|GameHUD|Surrender", host.uiFlow.screenStack);
            Assert.True(host.Press("Surrender", "OnClose"));
            Assert.Equal("Game|GameHUD|Defeat", host.uiFlow.screenStack);
            Assert.Equal(RoundStats.Result.Quit, host.app.GetInstance<IRoundStats>().result);
            Assert.Equal(host.app.GetInstance<ILocalizationService>().GetText("ui_defeat_title", 2), ((DefeatView)host.FindView("Defeat")).title.text);
            Assert.True(host.Press("Defeat", "OnQuit"));
            Assert.StartsWith("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
        }
    }
}
