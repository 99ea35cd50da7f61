using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Hands a text, a link and an image file to the device's share sheet, where the player
	/// picks the app to share with. This build runs on no device with a share sheet, so the
	/// share is written to the log and goes nowhere.
	/// </summary>
	public static class SocialConnector
	{
		public static void Share(string text, string url, string imagePath)
		{
			Debug.Log("SHARE : text=\"" + text + "\" url=\"" + url + "\" image=\"" + imagePath + "\" (no share sheet on this device)");
		}
	}
}
