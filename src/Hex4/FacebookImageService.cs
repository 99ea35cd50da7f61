using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The Facebook profile pictures of the player and their friends. A loaded picture goes into
	/// the image cache under the user's imageId ("fb" plus the id) and onImageUpdate tells the
	/// views to read the cache again. Facebook sends pictures as image files from its picture
	/// servers; nothing in this build decodes or draws images, so no picture is fetched, and
	/// the views keep their default portraits.
	/// </summary>
	public class FacebookImageService
	{
		private readonly FacebookService _facebook;

		public event Action onImageUpdate = delegate {};

		public FacebookImageService(FacebookService facebook)
		{
			_facebook = facebook;
		}

		public void SetPicture(string facebookId, Sprite picture)
		{
			ImageCachingService cache = _facebook.imageCache;
			if (cache == null || string.IsNullOrEmpty(facebookId))
				return;
			cache.SetImage(new FacebookUser(facebookId).imageId, picture);
			onImageUpdate();
		}
	}
}
