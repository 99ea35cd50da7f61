/*
 * Declares a corner treasure popup that is set with a description, title and picture, and raises
 * onClose.
 */
using System;
using Alsanor.Hex4;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface ICornerTreasureView : IWireableView
	{
		event Action onClose;
		void SetInfo(string desc,string title,string pic);
	}
}
