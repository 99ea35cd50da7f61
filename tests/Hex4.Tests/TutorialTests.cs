using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    public class TutorialTests : BoardRun
    {
        [Fact]
        public void LevelOnesTutorialStepsOnAndItsCoversLetOnlyTheMoveItAsksFor()
        {
            StartLevel(0);
            var tutorial = host.game.GetInstance<ITutorial>();
            var round = host.game.GetInstance<IRound>();
            Move elsewhere = host.game.GetInstance<IHint>().suggestedMove.move;

            // The first step comes 3.4 s into the round (StartGame); it waits for a touch, which
            // the tutorial's overlay hands on as AdvanceTutorialSignal.
            host.Frames(110);
            Assert.Equal("tutorial_level1_step1", tutorial.GetCurrentStep().textKey);
            host.game.GetInstance<AdvanceTutorialSignal>().Dispatch();
            Assert.Equal("tutorial_level1_step2", tutorial.GetCurrentStep().textKey);

            // The second covers every cell but (3,5) and (3,6), the swap it asks for.
            host.Drag(elsewhere.origin, elsewhere.target);
            Assert.Equal(0, round.moves);
            host.Drag(board.GetIndex(3, 5), board.GetIndex(3, 6));

            Assert.Equal(1, round.moves);
            Assert.Equal("tutorial_level1_step3", tutorial.GetCurrentStep().textKey);
        }

        [Fact]
        public void ATapOnAStepThatWaitsForATouchMovesTheTutorialOnWithoutAMove()
        {
            StartLevel(0);
            var tutorial = host.game.GetInstance<ITutorial>();
            int cell = host.game.GetInstance<IHint>().suggestedMove.move.origin;
            host.Frames(110);

            host.Tap(cell);
            Assert.Equal("tutorial_level1_step2", tutorial.GetCurrentStep().textKey);
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
            Assert.NotEqual(HandleTapInput.SELECTED, host.game.GetInstance<ICurrentMove>().target);

            // The second step waits for its swap, not for a touch.
            host.Tap(cell);
            Assert.Equal("tutorial_level1_step2", tutorial.GetCurrentStep().textKey);
        }
    }
}
