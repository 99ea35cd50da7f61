namespace Alsanor.ThreadSafe
{
	/// <summary>
	/// The engine's folders as Unity3D.Init copied them: PersistentDataPath
	/// (Application.persistentDataPath, where saves go) and ApplicationDataPath, where the SDK
	/// keeps the app's own data (the signed key-value files, the identity state); the callers
	/// write there, so it is the writable Application.persistentDataPath too, not the read-only
	/// Application.dataPath.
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
