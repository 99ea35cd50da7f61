using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The end of a round on the real start, through its screens: the won banner, the last
    /// hurrah and the victory; the extra moves screen when the moves run out, bought or given up.
    /// </summary>
    public class RoundEndTests : RealLevelRun
    {
        [Fact]
        public void ALevelPlayedToItsGoalIsWonAndTheLastHurrahEndsInTheVictoryWithItsStars()
        {
            StartLevel(1);
            for (int i = 0; i < 20 && !host.uiFlow.screenStack.Contains("WonBanner"); i++)
            {
                PlayTheHint();
            }
            Assert.Equal("Game|GameHUD|WonBanner", host.uiFlow.screenStack);
            var hud = (GameHUDView)host.FindView("GameHUD");
            int movesLeft = round.maxMoves - round.moves;
            Assert.True(movesLeft > 0);
            Assert.Equal(movesLeft.ToString(), hud.movesAmountLabel.text);
            int score = host.game.GetInstance<IScore>().amount;

            // The banner goes on by itself to the last hurrah, which plays out the moves left,
            // then the victory.
            FramesUntil(() => host.uiFlow.screenStack.Contains("Victory"), 3000);

            Assert.StartsWith("Game|GameHUD|Victory", host.uiFlow.screenStack);
            Assert.Equal("0", hud.movesAmountLabel.text);
            Assert.True(user.GetStars(1) >= 1);
            Assert.True(user.GetScore(1) > score, "the last hurrah scored nothing");
        }

        [Fact]
        public void RunningOutOfMovesLosesALifeAndExtraMovesAreFreeOnceThenPaidWithCurrencyAndRefusedWithoutAndGivingUpEndsTheMatchLost()
        {
            StartLevel(1);
            int lives = user.lives;
            int currency = user.currency;
            RunOutOfMoves();
            Assert.Equal(lives - 1, user.lives);

            // The first extra moves are free; the screen resumes the game.
            var screen = (ExtraMovesView)host.FindView("ExtraMoves");
            Assert.Equal("Free", screen.priceLabel.text);
            Assert.True(host.Press("ExtraMoves", "OnBuyMoves"));
            FramesUntil(() => host.uiFlow.screenStack == "Game|GameHUD" && host.phase == PhaseType.ReceivingInput);
            Assert.Equal(currency, user.currency);
            Assert.True(round.maxMoves > round.moves);

            // The next ones cost the price the screen shows.
            RunOutOfMoves();
            screen = (ExtraMovesView)host.FindView("ExtraMoves");
            int price = int.Parse(screen.priceLabel.text);
            host.Press("ExtraMoves", "OnBuyMoves");
            FramesUntil(() => host.uiFlow.screenStack == "Game|GameHUD" && host.phase == PhaseType.ReceivingInput);
            Assert.Equal(currency - price, user.currency);
            Assert.True(round.maxMoves > round.moves);

            // With too little currency they are refused, and the currency shop opens.
            RunOutOfMoves();
            screen = (ExtraMovesView)host.FindView("ExtraMoves");
            user.HandleCurrency(int.Parse(screen.priceLabel.text) - 1 - user.currency);
            host.Press("ExtraMoves", "OnBuyMoves");
            Assert.Equal("Game|GameHUD|ExtraMoves|AddCurrency", host.uiFlow.screenStack);
            Assert.Equal(round.maxMoves, round.moves);

            // Given up (the screen takes no press for two seconds after the buy), the match ends
            // lost on the defeat screen, with no second life taken.
            Assert.True(host.Press("AddCurrency", "CloseClicked"));
            host.Frames(Hex4.Host.HeadlessHost.PressFrames);
            Assert.True(host.Press("ExtraMoves", "OnContinue"));
            Assert.Equal("Game|GameHUD|Defeat", host.uiFlow.screenStack);
            Assert.Equal(RoundStats.Result.Lost, host.app.GetInstance<IRoundStats>().result);
            Assert.Equal(lives - 1, user.lives);
        }
    }
}
