namespace Alsanor.ThreadSafe
{
	/// <summary>
	/// Engine values that other threads need: Init, called on the main thread, copies them, and
	/// Paths then serves the copies. Reading Paths before Init copies them on first use.
	/// </summary>
	public static class Unity3D
	{
		private static UnityPaths _paths;

		public static UnityPaths Paths
		{
			get
			{
				if (_paths == null)
					Init();
				return _paths;
			}
		}

		public static void Init()
		{
			_paths = new UnityPaths(UnityEngine.Application.persistentDataPath, UnityEngine.Application.persistentDataPath);
		}
	}
}
