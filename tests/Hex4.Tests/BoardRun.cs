using System.Collections.Generic;
using System.Linq;
using Alsanor.Hex4;
using Entitas;
using Hex4.Host;

namespace Hex4.Tests
{
    /// <summary>
    /// A level started from the start with seeded generators, and ways to read and arrange its board.
    /// </summary>
    public abstract class BoardRun : HostRun
    {
        protected IBoard board
        {
            get { return host.game.GetInstance<IBoard>(); }
        }

        protected void StartLevel(int levelIndex)
        {
            Commands.Seed(4);
            host.StartLevel(levelIndex);
        }

        protected IDictionary<string, IList<string>> Layer(string layer)
        {
            var layers = new Dictionary<string, IDictionary<string, IList<string>>>();
            host.game.GetInstance<SerializeBoardSignal>().Dispatch(layers);
            return layers[layer];
        }

        protected int Count(string layer, char type)
        {
            return Layer(layer)[ConfigLayerId.TYPES].Sum(row => row.Count(c => c == type));
        }

        protected Entity Item(int index)
        {
            return board.GetItemAt(LayerId.Items, index);
        }

        protected int Collected(string objective)
        {
            return host.app.GetInstance<IScoreAndObjectivesUpdatedArgs>().progress.First(p => p.objectives.Contains(objective)).collected;
        }

        /// <summary>
        /// Colours a column so that one drag makes a line of the given length in it: (x, y), (x, y + 1)
        /// and, for four, (x, y + 3) get the colour, (x, y + 2) and the cells beyond the ends other
        /// ones, and a neighbour of (x, y + 2) off the column the colour. Returns the drag: from that
        /// neighbour to (x, y + 2).
        /// </summary>
        protected (int from, int to) ArrangeColumn(int x, int y, int length, ColorId color)
        {
            var column = Enumerable.Range(y, length).Select(row => board.GetIndex(x, row)).ToList();
            int gap = column[2];
            foreach (int index in column.Where(i => i != gap))
            {
                SetColor(index, color);
            }
            SetColor(gap, color == ColorId.Color0 ? ColorId.Color1 : ColorId.Color0);
            // The cells beyond both ends get other colours, so that the line is as long as asked.
            foreach (int end in new[] { board.GetIndex(x, y - 1), board.GetIndex(x, y + length) })
            {
                if (board.IsOnBoard(end) && Item(end).HasComponent(CId.ItemColor))
                {
                    SetColor(end, color == ColorId.Color4 ? ColorId.Color3 : ColorId.Color4);
                }
            }
            int from = board.GetNeighborIndices(gap).First(n => board.IsOnBoard(n) && !column.Contains(n)
                && Item(n).GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Normal
                && !board.GetItemsAt(n).Any(item => item.HasComponent(CId.InputBlocking)));
            SetColor(from, color);
            return (from, gap);
        }

        protected void SetColor(int index, ColorId color)
        {
            Item(index).GetComponent<ItemColor>(CId.ItemColor).id = color;
        }
    }
}
