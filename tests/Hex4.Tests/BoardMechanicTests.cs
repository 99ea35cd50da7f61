using System.Linq;
using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The board's moving pieces between moves: climbers and their spawner (level 5), cannons and
    /// magnets (level 6), the boss (level 4).
    /// </summary>
    public class BoardMechanicTests : BoardRun
    {
        private (int, int)[] Climbers()
        {
            return board.allIndices.Where(i => Item(i).GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Climber)
                .Select(i => (board.GetGridX(i), board.GetGridY(i))).OrderBy(c => c).ToArray();
        }

        [Fact]
        public void AfterAMoveTheClimbersClimbARowAndTheSpawnerSendsUpTheOneTheGoalStillNeeds()
        {
            StartLevel(4);
            // Climbers stand at (2,10) and (4,10), the goal asks for three, the spawner is at (6,10).
            Assert.Equal(new[] { (2, 10), (4, 10) }, Climbers());
            Move move = host.game.GetInstance<IHint>().suggestedMove.move;
            host.Drag(move.origin, move.target);

            Assert.Equal(new[] { (2, 9), (4, 9), (6, 10) }, Climbers());
        }

        // Rotating is the game's internal component; its direction is read as the render system would.
        private int CannonDirection(int x, int y)
        {
            var rotating = Item(board.GetIndex(x, y)).GetComponent(CId.Rotating);
            return (int)rotating.GetType().GetField("direction").GetValue(rotating);
        }

        [Fact]
        public void AMoveTurnsTheCannonsAStepAndTheMagnetItHitHoldsItsCellAgainBeforeTheNextMove()
        {
            StartLevel(5);
            // The cannons at (0,4) and (6,4) point in directions 2 and 4; the magnet at (1,2) holds its gem.
            Assert.Equal((2, 4), (CannonDirection(0, 4), CannonDirection(6, 4)));
            int cell = board.GetIndex(1, 2);
            var magnet = board.GetItemAt(LayerId.Covers, cell);
            // A combo down column 1 from the magnet's cell.
            var drag = ArrangeColumn(1, 2, 3, ColorId.Color3);

            host.game.GetInstance<HandleDragInputSignal>().Dispatch(new PairData(drag.from, drag.to));
            bool turnedOff = false;
            do
            {
                host.Frames(1);
                turnedOff |= !magnet.HasComponent(CId.Blocking);
            } while (host.phase != PhaseType.ReceivingInput);

            Assert.True(turnedOff, "the hit did not turn the magnet off");
            Assert.True(magnet.HasComponent(CId.Blocking) && magnet.HasComponent(CId.SwapBlocking));
            Assert.Equal((3, 5), (CannonDirection(0, 4), CannonDirection(6, 4)));
        }

        [Fact]
        public void OnceTheBossIsDeadItsActionsAreSkippedAndTheNextMoveComes()
        {
            // Level 4's only goal is its boss; here the boss takes 3 and a colour goal stays open.
            ILevel level = host.app.GetInstance<Alsanor.Hex4.ILevelList>().levels[3];
            level.typeWinningConditions[ItemTypeId.Boss] = 3;
            level.colorWinningConditions.Add(new ColorWinningCondition { amount = 40, colors = { ColorId.Color0 } });
            StartLevel(3);
            var round = host.game.GetInstance<IRound>();
            for (int i = 0; i < 10 && host.game.GetInstance<IBoss>().currentBoss != null; i++)
            {
                Move hint = host.game.GetInstance<IHint>().suggestedMove.move;
                host.Drag(hint.origin, hint.target);
            }
            Assert.Null(host.game.GetInstance<IBoss>().currentBoss);

            int moves = round.moves;
            Move move = host.game.GetInstance<IHint>().suggestedMove.move;
            host.Drag(move.origin, move.target);

            Assert.Equal(moves + 1, round.moves);
            Assert.Equal(PhaseType.ReceivingInput, host.phase);
        }
    }
}
