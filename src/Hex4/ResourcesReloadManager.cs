using GAF.Core;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Frees what the screens load from Resources: the GAF movies of a view (their textures are
	/// dropped and the clips removed) and, between scenes and levels, every asset no longer used.
	/// </summary>
	public static class ResourcesReloadManager
	{
		/// <summary>
		/// Stops every GAF movie under root (inactive ones too), drops its textures and destroys
		/// its object; a movie on root itself keeps its object, which its owner removes.
		/// </summary>
		public static void RemoveAllGafMovies(GameObject root)
		{
			if (root == null)
			{
				return;
			}
			foreach (GAFMovieClip clip in root.GetComponentsInChildren<GAFMovieClip>(true))
			{
				if (clip == null)
				{
					continue;
				}
				clip.gotoAndStop(1);
				clip.asset.dropLoadedTexturesReferences();
				if (clip.gameObject != root)
				{
					Object.Destroy(clip.gameObject);
				}
			}
		}

		public static void ClearAll()
		{
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
}
