using System.Linq;
using Alsanor.Hex4;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The player's tools in a level: the boosts of the boost bar, and the companion.
    /// </summary>
    public class ToolTests : BoardRun
    {
        private BoostData Stock(BoostType type)
        {
            return host.app.GetInstance<IUser>().boosts[type];
        }

        [Fact]
        public void ATileClearHitsTheTappedCellAndTakesOneFromTheStock()
        {
            StartLevel(2);
            Stock(BoostType.TileClear).amount = 1;
            int dirt = board.GetIndex(2, 5);
            int hitpoints = Item(dirt).GetComponent<Hitpoints>(CId.Hitpoints).amount;

            Assert.Equal(BoostType.TileClear, host.Boost(1));
            host.Tap(dirt);

            Assert.Equal(hitpoints - 1, Item(dirt).GetComponent<Hitpoints>(CId.Hitpoints).amount);
            Assert.Equal(0, Stock(BoostType.TileClear).amount);
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
        }

        [Fact]
        public void ABoostWithNoStockIsTakenBackAndHitsNothing()
        {
            StartLevel(2);
            int dirt = board.GetIndex(2, 5);
            int hitpoints = Item(dirt).GetComponent<Hitpoints>(CId.Hitpoints).amount;

            host.Boost(1);
            host.Tap(dirt);

            Assert.Equal(PhaseType.ReceivingInput, host.phase);
            Assert.Equal(hitpoints, Item(dirt).GetComponent<Hitpoints>(CId.Hitpoints).amount);
        }

        [Fact]
        public void AHailstormHitsTheGoalsItemsAndTakesOneFromTheStock()
        {
            StartLevel(2);
            Stock(BoostType.Hailstorm).amount = 1;

            Assert.Equal(BoostType.Hailstorm, host.Boost(2));
            host.AcceptBoost();

            Assert.True(Collected("Caged") + Collected("Dirt") + Collected("Layered") > 0);
            Assert.Equal(0, Stock(BoostType.Hailstorm).amount);
        }

        [Fact]
        public void TheCompanionChargesWithMovesAndItsSkillChangesTheBoard()
        {
            StartLevel(1);
            var companion = host.game.GetInstance<ICompanion>();
            for (int i = 0; i < 20 && companion.state != CompanionState.Ready; i++)
            {
                Move move = host.game.GetInstance<IHint>().suggestedMove.move;
                host.Drag(move.origin, move.target);
            }
            Assert.Equal(CompanionState.Ready, companion.state);
            var before = Layer(ConfigLayerId.ITEMS)[ConfigLayerId.COLORS].ToList();
            int score = host.game.GetInstance<IScore>().amount;

            host.ActivateCompanion();
            if (host.phase == PhaseType.ActivatingCompanion)
            {
                // The skill hits every gem of the colour of the gem tapped, so a gem (not a droid) is tapped.
                host.Tap(board.allIndices.First(i => board.IsOnBoard(i) && Item(i).GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Normal));
            }

            Assert.Equal(1, host.app.GetInstance<IRoundStats>().companionUsed);
            Assert.True(host.game.GetInstance<IScore>().amount > score);
            Assert.NotEqual(before, Layer(ConfigLayerId.ITEMS)[ConfigLayerId.COLORS]);
        }
    }
}
