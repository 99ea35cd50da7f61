/*
 * Plays this object's Animation and, on finishing, snaps it back to the first frame and raises an
 * event, but only if something subscribed.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public class IntroAnimatorView : MonoBehaviour
	{
		public event System.Action onAnimationFinished;

		public void StartAnimation()
		{
			this.GetComponent<Animation> ().Play ();
		}

		public void StartAnimationFinished()
		{
			if (onAnimationFinished != null)
			{
				this.GetComponent<Animation> ().clip.SampleAnimation (this.gameObject, 0f);

				onAnimationFinished();
			}
		}
	}
}
