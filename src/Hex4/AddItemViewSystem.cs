/*
 * For entities in the collection keyed by the ViewComponent and AddItemView ids, dispatches the
 * view with a name key, removes the AddItemView request, then ensures an UpdateScreenPosition
 * flag.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class AddItemViewSystem : Hex4System
	{
		
		[Inject]
		public AddViewComponentSignal addViewComponent { get; set; }

		public AddItemViewSystem() : base()
		{}
		
		protected override int[] GetTypeIds()
		{
			return new int[]{ CId.ViewComponent, CId.AddItemView};
		}
		
		protected override void Process(Entity item)
		{
			BoardPosition bpos = item.GetComponent<BoardPosition>( CId.BoardPosition );
			int index = 0;
			if(bpos != null)
			{
				index = bpos.index;
			}
			ViewComponent comp = item.GetComponent<ViewComponent>( CId.ViewComponent );
			// Key is creationIndex, an underscore, then the board index; for example entity 12 at
			// index 5 gives "12_5", and without BoardPosition it gives "12_0".
			addViewComponent.Dispatch(comp, item.creationIndex.ToString() + "_" + index);
			
			item.RemoveComponent( CId.AddItemView );
			item.EnsureComponent( CId.UpdateScreenPosition);
		}
	}
}
