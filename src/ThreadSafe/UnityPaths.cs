namespace Alsanor.ThreadSafe
{
	/// <summary>
	/// The engine's folders as Unity3D.Init copied them: PersistentDataPath
	/// (Application.persistentDataPath, where saves go) and ApplicationDataPath
	/// (Application.dataPath).
	/// </summary>
	public class UnityPaths
	{
		public string PersistentDataPath { get; private set; }
		public string ApplicationDataPath { get; private set; }

		public UnityPaths(string persistentDataPath, string applicationDataPath)
		{
			PersistentDataPath = persistentDataPath;
			ApplicationDataPath = applicationDataPath;
		}
	}
}
