/*
 * World map level node with its nodeType, star setting, GAF animation per star index, and a call
 * to clear the animation.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IWorldMapLevelView_New
	{
		LEVEL_TYPE nodeType { get; }
		void PlayGAFAnimation (int starIndex);
		void SetStars (int newState);
		void ClearGAF ();
	}

	/// <summary>
	/// NORMAL is 0, so a default LEVEL_TYPE value is NORMAL.
	/// </summary>
	public enum LEVEL_TYPE
	{
		NORMAL = 0,
		LOCK = 1
	}
}
