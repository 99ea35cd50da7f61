using System.Collections.Generic;
using System.Linq;
using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The board's moving pieces between moves: climbers and their spawner (level 5), cannons and
    /// magnets (level 6), the boss (level 4); two swapped specials that merge, and the special a
    /// combo group makes.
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

        private ItemTypeId Type(int index)
        {
            return Item(index).GetComponent<ItemType>(CId.ItemType).id;
        }

        /// <summary>A Line Droid at (3,4) and a Ring Droid at (3,5), put there as the level's items are.</summary>
        private (int line, int ring) PlaceLineAndRingDroid()
        {
            int line = board.GetIndex(3, 4), ring = board.GetIndex(3, 5);
            var initItem = host.game.GetInstance<InitItemSignal>();
            initItem.Dispatch(Item(line), "s", line, new InitItemOptionsVO());
            initItem.Dispatch(Item(ring), "b", ring, new InitItemOptionsVO());
            return (line, ring);
        }

        /// <summary>A drag as the board view hands it on; the phases that the move went through.</summary>
        private List<PhaseType> DragAndWatch(int from, int to)
        {
            var phases = new List<PhaseType>();
            host.game.GetInstance<HandleDragInputSignal>().Dispatch(new PairData(from, to));
            do
            {
                host.Frames(1);
                phases.Add(host.phase);
            } while (host.phase != PhaseType.ReceivingInput);
            return phases;
        }

        [Fact]
        public void TwoSwappedSpecialsMergeIntoOneThatGoesOff()
        {
            StartLevel(1);
            var (line, ring) = PlaceLineAndRingDroid();

            // The Tri Droid is made in the Merging phase and goes off in the same move, scored as
            // its init gives (300 x 1.5).
            Assert.Contains(PhaseType.Merging, DragAndWatch(line, ring));
            Assert.Equal(1, host.game.GetInstance<IRoundStats>().supersMerged);
            Assert.NotEqual(ItemTypeId.BulletBomb, Type(ring));
            Assert.True(host.game.GetInstance<IScore>().amount >= 450);
        }

        [Fact]
        public void OnALevelWithoutSuperMergingTwoSwappedSpecialsGoOffOnTheirOwn()
        {
            // Level 6 has superMergingEnabled false.
            StartLevel(5);
            var (line, ring) = PlaceLineAndRingDroid();

            Assert.DoesNotContain(PhaseType.Merging, DragAndWatch(line, ring));
            Assert.Equal(new[] { ItemTypeId.Normal, ItemTypeId.Normal }, new[] { Type(line), Type(ring) });
        }

        [Fact]
        public void AYOfThreeLinesOfThreeMakesARainbowDroid()
        {
            StartLevel(1);
            // Three lines of three meet in (3,5), the cell that the gem from its north-east is moved into.
            int centre = board.GetIndex(3, 5);
            foreach (int n in board.GetNeighborIndices(centre).Append(centre))
            {
                SetColor(n, ColorId.Color0);
            }
            foreach (int direction in new[] { BoardNeighbors.NORTH, BoardNeighbors.SOUTH_EAST, BoardNeighbors.SOUTH_WEST })
            {
                int first = board.GetNeighborIndex(centre, direction);
                int second = board.GetNeighborIndex(first, direction);
                SetColor(first, ColorId.Color2);
                SetColor(second, ColorId.Color2);
                SetColor(board.GetNeighborIndex(second, direction), ColorId.Color0);
            }
            int from = board.GetNeighborIndex(centre, BoardNeighbors.NORTH_EAST);
            SetColor(from, ColorId.Color2);
            host.Drag(from, centre);

            Assert.Contains(board.allIndices, i => board.IsOnBoard(i) && Type(i) == ItemTypeId.Rainbow);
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
