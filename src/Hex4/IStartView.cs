/*
 * Start view whose StartAnim takes a max level and reports fade-in and fade-out through settable
 * callbacks.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IStartView : IWireableView, IMediatableView
	{
		void StartAnim(int maxLevel);
		Action onFadeInDone { get; set; }
		Action onFadeOutDone { get; set; }
		void OnDelete();
	}
}
