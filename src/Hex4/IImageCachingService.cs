/*
 * Returns a Sprite for an image id, and a fallback picture.
 */
using UnityEngine;
using Alsanor.Lambda;

namespace Alsanor.Hex4
{
	public interface IImageCachingService
	{
		Sprite GetImage(string id);
		Sprite GetFallbackPicture();
    }
}
