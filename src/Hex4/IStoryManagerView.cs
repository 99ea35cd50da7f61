/*
 * Story view: Play takes a story string, and onAnimationFineshed carries a bool.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IStoryManagerView : IWireableView
	{
		event Action<bool> onAnimationFineshed;
		void Play(string story);
		void Stop();
	}
}
