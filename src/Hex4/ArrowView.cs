using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The arrow that points at the companion's button or at one of the boost bar's buttons; it
	/// stands at the target's place (positions, by ArrowPostion).
	/// </summary>
	public class ArrowView : MediatableView, IArrowView
	{
		public GameObject arrow;
		/// <summary>
		/// Where the arrow points, by ArrowPostion (None, Companion, Boost1, Boost2, Boost3).
		/// </summary>
		public Transform[] positions;

		public void Set(bool visible, ArrowPostion position)
		{
			NGUITools.SetActive(arrow, visible);
			if (visible)
			{
				arrow.transform.position = positions[(int)position].position;
			}
		}
	}
}
