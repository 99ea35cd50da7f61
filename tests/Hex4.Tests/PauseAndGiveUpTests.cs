using System.Linq;
using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    public class PauseAndGiveUpTests : BoardRun
    {
        [Fact]
        public void WhilePausedTheBoardTakesNoMoveAndResumeGivesItBackUnchanged()
        {
            StartLevel(1);
            var colors = Layer(ConfigLayerId.ITEMS)[ConfigLayerId.COLORS].ToList();
            Move move = host.game.GetInstance<IHint>().suggestedMove.move;

            host.Pause();
            Assert.Equal(PhaseType.Pausing, host.phase);
            host.game.GetInstance<HandleDragInputSignal>().Dispatch(new PairData(move.origin, move.target));
            host.Frames(30);

            host.Resume();
            Assert.Equal(PhaseType.ReceivingInput, host.phase);
            Assert.DoesNotContain("Pause", host.uiFlow.screenStack);
            Assert.Equal(colors, Layer(ConfigLayerId.ITEMS)[ConfigLayerId.COLORS]);
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);

            host.Drag(move.origin, move.target);
            Assert.Equal(1, host.game.GetInstance<IRound>().moves);
        }

        [Fact]
        public void GivingUpWhenTheMovesRanOutEndsTheMatchLostOnTheDefeatScreen()
        {
            StartLevel(1);
            host.game.GetInstance<IRound>().maxMoves = 1;
            Move move = host.game.GetInstance<IHint>().suggestedMove.move;
            host.Drag(move.origin, move.target);
            Assert.Equal("Game|GameHUD|ExtraMoves", host.uiFlow.screenStack);

            host.GiveUp();

            Assert.Equal("Game|GameHUD|Defeat", host.uiFlow.screenStack);
            Assert.Equal(RoundStats.Result.Lost, host.app.GetInstance<IRoundStats>().result);
        }
    }
}
