using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Finds the swaps of two neighbouring swappable cells that the player could make: a swap
    /// counts when it leaves a combo through one of the two cells (tried by swapping the items on
    /// the board and back), or, with checkAlwaysSwappable, when one of the two items is
    /// AlwaysSwappable (a special, which any swap activates; its move has the two cells as a
    /// two-item combo). Each pair of cells is tried once, from the first of them in indices.
    /// </summary>
    public class FindPossibleMovesHelper : IFindPossibleMovesHelper
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        [Inject]
        public IFindCombosHelper findCombosHelper { get; set; }

        public void Execute(IList<PossibleMove> possibleMoves, IList<int> indices, bool quitEarly, bool checkAlwaysSwappable = true)
        {
            var tried = new HashSet<long>();

            foreach (int origin in indices)
            {
                if (!itemHelper.IsSwappable(origin))
                {
                    continue;
                }
                foreach (int target in board.GetNeighborIndices(origin))
                {
                    long pair = origin < target ? (long)origin * board.count + target : (long)target * board.count + origin;
                    if (!tried.Add(pair) || !itemHelper.IsSwappable(target))
                    {
                        continue;
                    }

                    List<Combo> combos = FindResultingCombos(origin, target, checkAlwaysSwappable);
                    if (combos.Count > 0)
                    {
                        possibleMoves.Add(new PossibleMove
                        {
                            move = new Move { origin = origin, target = target },
                            resultingCombos = combos
                        });
                        if (quitEarly)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the first move of each pair of cells, whichever way round it was made.
        /// </summary>
        public List<PossibleMove> FilterUniquePossibleMoves(List<PossibleMove> possibleMoves)
        {
            var unique = new List<PossibleMove>();
            var seen = new HashSet<long>();
            foreach (PossibleMove possibleMove in possibleMoves)
            {
                if (possibleMove == null || possibleMove.move == null)
                {
                    continue;
                }
                int a = possibleMove.move.origin;
                int b = possibleMove.move.target;
                long pair = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
                if (seen.Add(pair))
                {
                    unique.Add(possibleMove);
                }
            }
            return unique;
        }

        private List<Combo> FindResultingCombos(int origin, int target, bool checkAlwaysSwappable)
        {
            var combos = new List<Combo>();
            if (checkAlwaysSwappable && (IsAlwaysSwappable(origin) || IsAlwaysSwappable(target)))
            {
                combos.Add(new Combo { color = ColorId.None, items = new List<int> { origin, target } });
                return combos;
            }

            board.SwapItems(LayerId.Items, origin, target);
            try
            {
                findCombosHelper.Execute(combos, new List<int> { origin, target }, false);
            }
            finally
            {
                board.SwapItems(LayerId.Items, origin, target);
            }
            return combos;
        }

        private bool IsAlwaysSwappable(int index)
        {
            Entity item = board.GetItemAt(LayerId.Items, index);
            return item != null && item.HasComponent(CId.AlwaysSwappable);
        }
    }
}
