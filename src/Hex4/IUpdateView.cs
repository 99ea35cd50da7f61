/*
 * Update prompt with three write-only text setters and an onUpdate event.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IUpdateView : IWireableView
	{
		event Action onUpdate;

        string titleText { set; }
        string updateText { set; }
        string captionText { set; }
    }
}
