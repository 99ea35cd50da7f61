using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The lights around a wheel for one number of colours (WheelView keeps one collection per
	/// colour count and shows the one that fits the level). lights[i] stands for lightColors[i];
	/// activating a colour switches its lights on, Reset switches them all off.
	/// </summary>
	public class WheelLightsCollectionView : MonoBehaviour
	{
		public int colorCount;
		public ColorId[] lightColors;
		public GameObject[] lights;

		public void ActivateColor(ColorId colorId)
		{
			for (int i = 0; lights != null && i < lights.Length; i++)
			{
				if (lightColors != null && i < lightColors.Length && lightColors[i] == colorId)
				{
					NGUITools.SetActive(lights[i], true);
				}
			}
		}

		public void Reset()
		{
			for (int i = 0; lights != null && i < lights.Length; i++)
			{
				NGUITools.SetActive(lights[i], false);
			}
		}
	}
}
