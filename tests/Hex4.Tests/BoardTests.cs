/*
 * Checks, on the headless host, that a level starts from its config and that drags are scored,
 * rejected or ended as the game's rules say. Each test starts a level, reads the board back as
 * text rows through the serialize signal, or changes the item entities' colours directly, then
 * drives the game through drags or signals. Every read of the board goes through Items(), so the
 * comparisons are between the serialized rows and not the entities themselves.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Hex4;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Hex4.Tests
{
    public class BoardTests : HostRun
    {
        /// <summary>
        /// The signal fills the passed dictionary with layer name mapped to its rows by kind
        /// (types, colours). Only the items layer is returned.
        /// </summary>
        private IDictionary<string, IList<string>> Items()
        {
            var layers = new Dictionary<string, IDictionary<string, IList<string>>>();
            host.game.GetInstance<SerializeBoardSignal>().Dispatch(layers);
            return layers[ConfigLayerId.ITEMS];
        }

        [Fact]
        public void ALevelStartsWithTheBoardItsConfigLaysOutAndWaitsForInput()
        {
            // The levels config keys its entries by a zero-padded string, so level index 0 is
            // "0000".
            var config = (JObject)Config("levels")["content"]["0000"];
            host.StartLevel(0);

            Assert.Equal(PhaseType.ReceivingInput, host.phase);
            Assert.Equal((int)config["maxMoves"], host.game.GetInstance<IRound>().maxMoves);
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
            var items = Items();
            var types = config["items"]["types"].Select(t => (string)t).ToList();
            var colors = config["items"]["colors"].Select(t => (string)t).ToList();
            Assert.Equal(types, items[ConfigLayerId.TYPES]);
            // The loops follow the config's rows and widths, so the serialized board must have at
            // least as many rows and columns as the config.
            for (int y = 0; y < colors.Count; y++)
            {
                for (int x = 0; x < colors[y].Length; x++)
                {
                    char color = items[ConfigLayerId.COLORS][y][x];
                    if (char.IsDigit(colors[y][x]))
                    {
                        Assert.Equal(colors[y][x], color);
                    }
                    else
                    {
                        // Left open by the config: the game gave it a random colour.
                        Assert.True(char.IsDigit(color), "no colour at " + x + "," + y);
                    }
                }
            }
        }

        [Fact]
        public void ASwapThatMakesAComboUsesAMoveScoresAndRefills()
        {
            host.StartLevel(1);
            var before = Items()[ConfigLayerId.COLORS].ToList();
            // The hint's suggested move is known to make a combo, so the test needs no board of
            // its own.
            Move move = host.game.GetInstance<IHint>().suggestedMove.move;

            host.Drag(move.origin, move.target);

            Assert.Equal(PhaseType.ReceivingInput, host.phase);
            Assert.Equal(1, host.game.GetInstance<IRound>().moves);
            Assert.True(host.game.GetInstance<IScore>().amount > 0);
            Assert.NotEqual(before, Items()[ConfigLayerId.COLORS]);
            Assert.DoesNotContain(Items()[ConfigLayerId.TYPES], row => row.Contains('o'));
        }

        [Fact]
        public void ASwapWithoutComboIsRevertedAndCostsNoMove()
        {
            host.StartLevel(1);
            var board = host.game.GetInstance<IBoard>();
            var moves = new List<PossibleMove>();
            host.game.GetInstance<IFindPossibleMovesHelper>().Execute(moves, board.allIndices, false);
            // A drag can go either way, so each found move is stored in both directions before bad
            // pairs are picked out.
            var good = new HashSet<(int, int)>(moves.SelectMany(m => new[] { (m.move.origin, m.move.target), (m.move.target, m.move.origin) }));
            var normal = board.allNormalGemIndices;
            // The first neighbouring pair of normal gems that is not a move; First throws if every
            // such pair makes a combo.
            var bad = normal.SelectMany(a => board.GetNeighborIndices(a).Where(b => normal.Contains(b)).Select(b => (a, b)))
                .First(pair => !good.Contains(pair));
            var before = Items()[ConfigLayerId.COLORS].ToList();

            host.Drag(bad.Item1, bad.Item2);

            Assert.Equal(PhaseType.ReceivingInput, host.phase);
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
            Assert.Equal(0, host.game.GetInstance<IScore>().amount);
            Assert.Equal(before, Items()[ConfigLayerId.COLORS]);
        }

        [Fact]
        public void TheLastMoveLeavingNoMoveOnTheBoardLosesTheRoundForRunningOutOfMoves()
        {
            host.StartLevel(1);
            var board = host.game.GetInstance<IBoard>();
            var round = host.game.GetInstance<IRound>();
            // Along each of the three axes the colour steps by 1 or 2 of 5, so no swap lines up three.
            foreach (int index in board.allNormalGemIndices)
            {
                int x = board.GetGridX(index), y = board.GetGridY(index);
                // Worked example: x = 1, y = 3 gives 1 + 2 * (3 - 1) = 5, so colour 0; the outer +
                // 5 and % 5 keep negative sums in 0 to 4.
                board.GetItemAt(LayerId.Items, index).GetComponent<ItemColor>(CId.ItemColor).id = (ColorId)(((x + 2 * (y - (x + 1) / 2)) % 5 + 5) % 5);
            }
            var moves = new List<PossibleMove>();
            host.game.GetInstance<IFindPossibleMovesHelper>().Execute(moves, board.allIndices, false);
            Assert.Empty(moves);
            // With moves equal to maxMoves, the round has no move left, so the end-of-move
            // handling must pick the out-of-moves loss.
            round.maxMoves = round.moves;

            // The end-of-move signal is dispatched directly because no drag can be made on this
            // board.
            host.game.GetInstance<HandleEndOfMoveSignal>().Dispatch();

            Assert.Equal(LossReasonId.OutOfMoves, host.app.GetInstance<IUIState>().defeatViewState.lossReason);
        }
    }
}
