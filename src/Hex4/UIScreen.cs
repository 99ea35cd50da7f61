namespace Alsanor.Hex4
{
	/// <summary>
	/// One screen of the ui config: the prefab its view is made from, the root view it is made
	/// under, and whether it is an overlay (a HUD that does not cover the screens below it).
	/// </summary>
	public class UIScreen
	{
		public UIScreen(string id, string prefabId, UIScreenTypeId rootType, bool isOverlay)
		{
			this.id = id;
			this.prefabId = prefabId;
			this.rootType = rootType;
			this.isOverlay = isOverlay;
		}

		public string id { get; private set; }
		public string prefabId { get; private set; }
		public UIScreenTypeId rootType { get; private set; }
		public bool isOverlay { get; private set; }
	}
}
