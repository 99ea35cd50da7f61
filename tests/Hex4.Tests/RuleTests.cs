/*
 * Tests of board rules on levels started through BoardRun. Each test starts a level, lines gems up
 * with ArrangeColumn, drags, and compares values read before and after: bullet items, dirt
 * hitpoints, collected counts, viral items. Hitpoints reads the level's item layer, so its sum is
 * only as current as that layer.
 */
using System.Linq;
using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    public class RuleTests : BoardRun
    {
        private int[] Bullets()
        {
            // Board indices whose item is a Bullet, in the order of allIndices; compared by count
            // before and after a drag.
            return board.allIndices.Where(i => Item(i).GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Bullet).ToArray();
        }

        [Fact]
        public void FourInARowLeaveALineDroidWhoseActivationClearsItsLine()
        {
            StartLevel(1);
            var drag = ArrangeColumn(3, 4, 4, ColorId.Color2);
            host.Drag(drag.from, drag.to);

            // The droid is made where the gem was moved in, then falls with the refill.
            var bullets = Bullets();
            Assert.NotEmpty(bullets);

            int special = bullets[0];
            // Dragging the bullet onto a plain gem is what activates it; a neighbour off the board
            // or holding another special is skipped.
            var next = board.GetNeighborIndices(special).First(n => board.IsOnBoard(n) && Item(n).GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Normal);
            int moves = host.game.GetInstance<IRound>().moves;
            int score = host.game.GetInstance<IScore>().amount;
            host.Drag(special, next);

            // The activation counts as exactly one move.
            Assert.Equal(moves + 1, host.game.GetInstance<IRound>().moves);
            Assert.True(Bullets().Length < bullets.Length);
            Assert.True(host.game.GetInstance<IScore>().amount > score);
        }

        private int Hitpoints(char type)
        {
            var items = Layer(ConfigLayerId.ITEMS);
            int sum = 0;
            // TYPES and HITPOINTS are parallel rows of characters indexed [y][x], so one cell's
            // type and hitpoints share coordinates.
            for (int y = 0; y < items[ConfigLayerId.TYPES].Count; y++)
            {
                for (int x = 0; x < items[ConfigLayerId.TYPES][y].Length; x++)
                {
                    if (items[ConfigLayerId.TYPES][y][x] == type)
                    {
                        // Hitpoints are single digit characters: cells of type 'd' holding '2' and
                        // '1' sum to 3.
                        sum += items[ConfigLayerId.HITPOINTS][y][x] - '0';
                    }
                }
            }
            return sum;
        }

        [Fact]
        public void AComboBesideDirtTakesAHitpoint()
        {
            StartLevel(2);
            int dirt = Hitpoints('d');
            // The dirt at (2,5): the combo's middle cell, where the gem is moved in, is its
            // neighbour in column 1.
            int beside = board.GetNeighborIndices(board.GetIndex(2, 5)).First(n => board.IsOnBoard(n) && board.GetGridX(n) == 1);
            var drag = ArrangeColumn(1, board.GetGridY(beside) - 2, 3, ColorId.Color3);
            host.Drag(drag.from, drag.to);

            Assert.True(Hitpoints('d') < dirt);
            Assert.True(Collected("Dirt") > 0);
        }

        [Fact]
        public void TheBossLosesHitpointsWhenAComboHitsIt()
        {
            StartLevel(3);
            // The boss stands on (2..4,1) and (3,2); the combo runs from (3,3) down.
            var drag = ArrangeColumn(3, 3, 3, ColorId.Color1);
            host.Drag(drag.from, drag.to);

            Assert.True(Collected("Boss") > 0);
        }

        [Fact]
        public void AViralItemThatWasNotHitSpreadsToANeighbour()
        {
            StartLevel(4);
            int viral = Count(ConfigLayerId.ITEMS, 'V');
            // Check, then handle, as two signals; running frames until input lets the spread
            // settle before counting.
            host.game.GetInstance<CheckForViralSpreadingSignal>().Dispatch();
            host.game.GetInstance<HandleViralSpreadingSignal>().Dispatch();
            host.FramesUntilInput();

            // One spread adds exactly one viral item.
            Assert.Equal(viral + 1, Count(ConfigLayerId.ITEMS, 'V'));
        }
    }
}
