/*
 * Declares a gacha debug view that raises onGacha, with a settable theme id, new and old item
 * points, and gacha times.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IGachaDebugView : IMediatableView
	{
		event Action onGacha;
		int themeID { get; set;}
		int newItemPoint { get; set;}
		int oldItemPoint { get; set;}
		int gachaTimes {get;set; }
	}
}
