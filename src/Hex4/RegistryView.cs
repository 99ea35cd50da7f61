using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Base of the board's item views: the scene's SpriteRegistry (found once by its tag and
	/// shared) and instances of prefabs from Resources.
	/// </summary>
	public class RegistryView : MonoBehaviour
	{
		public const string SPRITE_REGISTRY_TAG = "SpriteRegistry";

		private static SpriteRegistry _spriteRegistry;

		/// <summary>
		/// Null while the scene has no object tagged SpriteRegistry; then it is looked for again.
		/// </summary>
		protected static SpriteRegistry spriteRegistry
		{
			get
			{
				if (_spriteRegistry == null)
				{
					GameObject registry = GameObject.FindGameObjectWithTag(SPRITE_REGISTRY_TAG);
					if (registry != null)
					{
						_spriteRegistry = registry.GetComponent<SpriteRegistry>();
					}
				}
				return _spriteRegistry;
			}
		}

		/// <summary>
		/// A new instance of the asset at Resources/path; null (with a warning) when there is none.
		/// </summary>
		public T CreateFromResources<T>(string path) where T : Object
		{
			T asset = Resources.Load<T>(path);
			if (asset == null)
			{
				Log.Warning("RESOURCE NOT FOUND " + path);
				return null;
			}
			return Instantiate<T>(asset);
		}
	}
}
