/*
 * Creates one new entity per layer for the cell at the injected index: Fields, Items, Covers and
 * Tutorial each get a fresh entity, which is stored in a layer-keyed dictionary and also placed on
 * the board at that index, and then the dictionary and the cell's visibility are dispatched
 * together.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    public class AddNewItemStack : Command
    {
        [Inject]
        public int index { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IEntityCache repo { get; set; }

        [Inject]
        public InitBoardItemStackSignal initBoardItemStack { get; set; }

        public override void Execute()
        {
            var boardItemStack = new Dictionary<LayerId, Entity>();

            AddToBoard(boardItemStack, LayerId.Fields);
            AddToBoard(boardItemStack, LayerId.Items);
            AddToBoard(boardItemStack, LayerId.Covers);
            AddToBoard(boardItemStack, LayerId.Tutorial);

            bool isVisible = !board.IsInvisible(index);
            initBoardItemStack.Dispatch(index, boardItemStack, isVisible);
        }

        private void AddToBoard(IDictionary<LayerId, Entity> map, LayerId layer)
        {
            var e = repo.CreateEntity();
            // Indexer assignment replaces an existing key instead of throwing, so a repeated layer
            // keeps the last entity.
            map[layer] = e;
            board.SetItemAt(layer, e, index);
        }
    }
}
