using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The NGUI root of the scene (on the object tagged "UIRoot"): the screens of type NGUI are made
	/// under it from their prefabs, and it keeps each made screen's view under its prefab id until
	/// the view is removed.
	/// </summary>
	public class NGUIRootView : MediatableView, IUIRootView
	{
		private readonly IDictionary<string, IMediatableView> _attachedPrefabs = new Dictionary<string, IMediatableView>();

		public UIScreenTypeId rootType
		{
			get { return UIScreenTypeId.NGUI; }
		}

		public IDictionary<string, IMediatableView> attachedPrefabs
		{
			get { return _attachedPrefabs; }
		}

		public IMediatableView CreateSubView(string prefabId)
		{
			return ViewUtilitites.CreateSubView(prefabId, gameObject);
		}
	}
}
