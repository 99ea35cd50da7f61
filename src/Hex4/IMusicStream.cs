/*
 * Music control: fade in after an optional delay, fade out with a bool result, enable, and a play
 * query.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IMusicStream
	{
		void FadeIn(float delay = 0);
		bool FadeOut();
		bool enabled { set; }
		bool IsPlay();

	}
}
