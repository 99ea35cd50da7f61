using Entitas;

namespace Alsanor.Hex4 {
	public class RenderLayersSystem : Hex4System {

		/// <summary>
		/// The layer component ID and the type list are set from outside, so one class serves each
		/// board layer.
		/// </summary>
		public int cid { get; set; }

		public int[] typeIds { get; set; }

		protected override int[] GetTypeIds() {
			return typeIds;
		}

		protected override void Process(Entity item) {
			IComponentView componentView = item.GetComponent<ViewComponent>(CId.ViewComponent).view;
			
			/*Some game modes handle hittables differently. 
			 * Thus they don't have a graphical representation for them which leaves 
			 * the view null.
			 */
			if (componentView != null) {
				BoardItemLayer bil = item.GetComponent<BoardItemLayer>(cid);
				string assetId = bil.spriteId;

				componentView.UpdateLayer(bil.depth, assetId, bil.id.ToString(), bil.cullingLayer, bil.color);

				// A null sprite ID means the layer is gone; its component is removed after the
				// view has been updated to clear it.
				if (assetId == null) {
					item.RemoveComponent(cid);
				}
			}

			item.PreventComponent(CId.UpdateLayer);
		}
	}
}
