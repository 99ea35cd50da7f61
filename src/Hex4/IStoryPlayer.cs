/*
 * Like the story view, but Play takes no argument; onAnimationEnd carries a bool.
 */
using System;

namespace Alsanor.Hex4
{
	public interface IStoryPlayer
	{
		event Action<bool> onAnimationEnd;
		void Play();
		void Stop();
	}
}
