/*
 * Won banner with a write-only title and an onContinue event.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IWonBannerView : IWireableView
	{
		event Action onContinue;
		string titleText { set; }
	}
}
