using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Profile pictures by id ("fb" plus the Facebook id), kept for the session once a loader
	/// (FacebookImageService) has put them here. GetImage gives null for an id with no picture;
	/// the views then keep their default portrait, or take GetFallbackPicture.
	/// </summary>
	public class ImageCachingService : MonoBehaviour, IImageCachingService
	{
		/// <summary>
		/// The picture shown for a player without one; set on the Services object.
		/// </summary>
		public Sprite fallbackPicture;

		private readonly Dictionary<string, Sprite> _images = new Dictionary<string, Sprite>();

		public Sprite GetImage(string id)
		{
			Sprite sprite;
			if (id != null && _images.TryGetValue(id, out sprite))
				return sprite;
			return null;
		}

		public Sprite GetFallbackPicture()
		{
			return fallbackPicture;
		}

		/// <summary>
		/// Keeps sprite under id, replacing an older one; a null sprite forgets the id.
		/// </summary>
		public void SetImage(string id, Sprite sprite)
		{
			if (id == null)
				return;
			if (sprite == null)
				_images.Remove(id);
			else
				_images[id] = sprite;
		}
	}
}
