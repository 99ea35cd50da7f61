/*
 * Replaces a dead boss cell on the items layer with a newly created empty item at the same index.
 * It then drops DeadBoss so each cell is replaced only once.
 */
using Entitas;

namespace Alsanor.Hex4 { 
	class RemoveDeadBossSystem : Hex4System {

		[Inject] public IItemFactory factory { get; set; }
		[Inject] public IBoard board { get; set; }
		[Inject] public IEntityCache entityCache { get; set; }

		protected override int[] GetTypeIds() {
			return new int[] {
				CId.DeadBoss
			};
		}

		protected override void Process(Entity item) {
			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
            
			Entity emptyItem = entityCache.CreateEntity();
			factory.InitEmptyItem(emptyItem, index, LayerId.Items);
			board.SetItemAt(LayerId.Items, emptyItem, index);

			item.RemoveComponent(CId.DeadBoss);
		}
	}
}
