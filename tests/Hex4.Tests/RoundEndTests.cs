using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    public class RoundEndTests : BoardRun
    {
        private void PlayHint()
        {
            Move move = host.game.GetInstance<IHint>().suggestedMove.move;
            host.Drag(move.origin, move.target);
        }

        [Fact]
        public void ALevelPlayedToItsGoalIsWonAndTheLastHurrahEndsInTheVictoryWithItsStars()
        {
            StartLevel(0);
            for (int i = 0; i < 20 && !host.uiFlow.screenStack.Contains("WonBanner"); i++)
            {
                PlayHint();
            }
            Assert.Equal("Game|GameHUD|WonBanner", host.uiFlow.screenStack);
            var round = host.game.GetInstance<IRound>();
            int movesLeft = round.maxMoves - round.moves;
            int score = host.game.GetInstance<IScore>().amount;

            host.ContinueAfterWin();

            Assert.Contains("Victory", host.uiFlow.screenStack);
            var user = host.app.GetInstance<IUser>();
            Assert.True(user.GetStars(0) >= 1);
            Assert.True(movesLeft == 0 || user.GetScore(0) > score, "the last hurrah scored nothing");
        }

        [Fact]
        public void RunningOutOfMovesLosesALifeAndExtraMovesNeedCurrencyAfterTheFreeOne()
        {
            StartLevel(1);
            var user = host.app.GetInstance<IUser>();
            int lives = user.lives;
            host.game.GetInstance<IRound>().maxMoves = 1;
            PlayHint();

            Assert.Equal("Game|GameHUD|ExtraMoves", host.uiFlow.screenStack);
            Assert.Equal(lives - 1, user.lives);

            // The first extra moves are free; the game goes on.
            host.BuyExtraMoves();
            host.Event("ExtraMoves!Resume");
            host.FramesUntilInput();
            var round = host.game.GetInstance<IRound>();
            Assert.True(round.maxMoves > round.moves);

            // With no currency the next ones are refused.
            round.maxMoves = round.moves + 1;
            PlayHint();
            Assert.Equal(0, user.currency);
            host.BuyExtraMoves();
            Assert.Contains("AddCurrency", host.uiFlow.screenStack);
            Assert.Equal(round.maxMoves, round.moves);
        }
    }
}
