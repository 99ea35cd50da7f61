/*
 * Component pairing a prefab id with its IComponentView; AddItemViewSystem dispatches it.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ViewComponent : Hex4Component
	{
		public ViewComponent() : base() {}
        public string prefabId { get; set; }

        public IComponentView view { get; set; }
	}
}
