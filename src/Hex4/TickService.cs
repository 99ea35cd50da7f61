/*
 * Sends each frame's delta time through frameUpdateSignal, once that signal is assigned.
 */
using UnityEngine;


namespace Alsanor.Hex4
{
	public class TickService : MonoBehaviour, ITickService
	{
		public FrameUpdateSignal frameUpdateSignal { get; set; }

		void Update()
		{
			if (frameUpdateSignal != null)
			{
                frameUpdateSignal.Dispatch(Time.deltaTime);
			}
		}
	}
}
