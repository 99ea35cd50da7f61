namespace Alsanor.Hex4
{
	/// <summary>
	/// Tells the app that it was started by the level editor, which opens the editor instead of
	/// the map (InitApp, InitialSyncData). A normal start leaves it false; the editor's start sets
	/// it before the context starts.
	/// </summary>
	public static class EditorLoader
	{
		public static bool isActive { get; set; }
	}
}
