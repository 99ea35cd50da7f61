/*
 * Declares a connect button that raises onClick, with write-only text and active and visible
 * flags, a readable canLogout, and Refresh.
 */
using System;
using Alsanor.Lambda;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IConnectButtonView : IMediatableView
	{
		event Action onClick;

		string loginButtonText { set; }
		bool isActive { set; }
		bool isVisible { set;}
		bool canLogout { get; }

		
		void Refresh();
	}
}
